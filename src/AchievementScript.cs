/*
 * Builds an achievement list from one encoded string: groups are split by '?', entries by '~', and
 * fields by '^' as title, description and image key. Setup clears old children, shows the close
 * button, then makes one button per non-empty entry, awarded ones first and clickable, then
 * unawarded ones disabled and darkened. A delay counter, reset only in OnEnable, staggers the
 * buttons' animations. Close plays clo's audio, hides the parent panel and shows clo's menu panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class AchievementScript : MonoBehaviour
{
    [SerializeField]
    Clothes_ clo;
    [SerializeField][Space(20f)]
    GameObject ButtonPrefab;
    [SerializeField][Space(20f)]
    Button butao;
    [Space(20f)]
    int delay;

    void OnEnable(){
    	delay = 0;
    }

    public void Setup(string stringola){
        foreach(Transform child in transform){
            Destroy(child.gameObject);
        }

        // Clearing first keeps repeated Setup calls from stacking Close handlers on the same
        // button.
        butao.onClick.RemoveAllListeners();
        butao.onClick.AddListener(()=>{Close();});
        butao.gameObject.SetActive(true);

        string[] groups = stringola.Split('?');
        string[] awardedArr = groups[0].Split('~');
        string[] unawardedArr = groups[1].Split('~');

        foreach (string entry in awardedArr)
        {
            string[] achiev = entry.Split('^');

            for (int s = 0; s < achiev.Length; s++)
            {
                print("Achievement Info " + s + " : " + achiev[s]);
            }

            // Empty entries, such as one left by a trailing '~', are skipped and do not advance
            // delay.
            if (entry != ""){
                CreateNewButton(achiev[0], achiev[1], achiev[2], true, delay);
                delay ++;
            }
        }

        foreach(string entry in unawardedArr){
            string[] achiev = entry.Split('^');

            if(entry != ""){
                CreateNewButton(achiev[0], achiev[1], achiev[2], false, delay);
                delay ++;
            }
        }

    }

    void Close(){
        clo.audioSource.Play();
        transform.parent.gameObject.SetActive(false);
        clo.menupanel.SetActive(true);
    }

    GameObject CreateNewButton(string name, string desc, string img, bool interactable, int delay){
        GameObject butao = Instantiate(ButtonPrefab);
        butao.transform.SetParent(transform, false);

        RectTransform rt = butao.GetComponent<RectTransform>();

        rt.SetParent(transform);

        butao.GetComponent<RectTransform>().SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, 0, Screen.width*0.1f);
        butao.layer = 5;

        butao.GetComponent<AchievementButton>().Setup(name, desc, img, clo);

        // Each button starts 0.15 s after the previous one, so the fourth button (delay 3) waits
        // 0.45 s.
        butao.GetComponent<AnimDelay>().maxTimer = delay * 0.15f;
        if(!interactable){
            butao.transform.Find("Image").gameObject.GetComponent<Image>().color = Color.black;
        }

        butao.GetComponent<Button>().interactable = interactable;

        return butao;


    }
}
