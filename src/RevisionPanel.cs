/*
 * Shows the end-of-lesson review from a setup string split on '_'. The first token picks the
 * passed or failed banner, the third holds '/'-separated marks drawn as numbered right or wrong
 * badges, the second-to-last is the lesson id used by Redo, and the last names achievements or
 * reads "noachieves". When the player's level has risen since clo.oldLvl, it also fetches the
 * clothes unlocked by the new levels and hands both to the achievements popup. Redo and Menu each
 * reset the planet and hide this panel, then reload the lesson or log in again.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Networking;

public class RevisionPanel : MonoBehaviour
{
    [SerializeField]
    GameObject bizu;
    [SerializeField]
    Button redo;
    [SerializeField]
    Button menu;
    [SerializeField]
    GameObject winlose;
    [SerializeField]
    GameObject winlose2;
    [SerializeField]
    Clothes_ clo;
    [SerializeField]
    GameObject mypanel;
    [SerializeField]
    planet planetao;

    int id;
    [SerializeField]
    Sprite scerto;
    [SerializeField]
    Sprite serrado;

    [SerializeField]
    GameObject PPG;

    void Start()
    {
        // Listeners are cleared before being added, here and in Setup, so repeated calls leave one
        // handler per button.
        redo.onClick.RemoveAllListeners();
        menu.onClick.RemoveAllListeners();
        redo.onClick.AddListener(() =>
        {
            Redo();
        });
        menu.onClick.AddListener(() =>
        {
            Menu();
        });
        //flushPannel
        foreach (Transform t in mypanel.transform)
        {
            Destroy(t.gameObject);
        }
    }
    void Menu()
    {
        planetao.ShutDown();
        // Revision(false, false) clears both revision flags and images and turns the planet's
        // animator back on.
        planetao.Revision(false, false);
        clo.audioSource.Play();
        clo.Login();
        gameObject.SetActive(false);
    }

    void Redo()
    {
        planetao.ShutDown();
        planetao.Revision(false, false);
        clo.audioSource.Play();
        // id comes from the last Setup call.
        clo.LoadLesson(id);
        gameObject.SetActive(false);
    }

    /// <summary>
    /// When a level was gained, the code after the await resumes only once the download returns, so
    /// the badges are already in place before the popup opens.
    /// </summary>
    public async void Setup(string s)
    {
        redo.onClick.RemoveAllListeners();
        menu.onClick.RemoveAllListeners();
        redo.onClick.AddListener(() =>
        {
            Redo();
        });
        menu.onClick.AddListener(() =>
        {
            Menu();
        });
        //flushPannel
        foreach (RectTransform rt in PPG.transform)
        {
            Destroy(rt.gameObject);
        }
        winlose.gameObject.SetActive(false);
        winlose2.gameObject.SetActive(false);
        // For "passed_0.8_1/0/1_42_noachieves", exploded holds five tokens: the passed banner
        // shows, id becomes 42, badges right, wrong, right are made, and no popup opens unless a
        // level was gained.
        string[] exploded = s.Split('_');
        exploded[1].Replace(".", ",");
        if (exploded[0] == "passed")
        {
            winlose.gameObject.SetActive(true);
        }
        if (exploded[0] == "failed")
        {
            winlose2.gameObject.SetActive(true);
        }
        id = int.Parse(exploded[exploded.Length - 2]);
        Debug.Log(exploded[2]);
        string[] marks = exploded[2].Split('/');
        print("ACHIEVEMENTS " + exploded[exploded.Length - 1]);
        for (int i = 0; i < marks.Length; i++)
        {
            if (marks[i] == "1")
            {
                CreateButton(true);
            }
            // Marks other than "1" or "0", such as an empty piece, make no badge.
            if (marks[i] == "0")
            {
                CreateButton(false);
            }
        }

        if (exploded[exploded.Length - 1] == "noachieves")
        {
            // A null in this slot, not the string, is what later keeps the popup closed.
            exploded[exploded.Length - 1] = null;
        }

        //problema pra montar a setup string. reinicia ela aqui (pq a inicial tava null).
        List<string> splitted = new List<string>();

        string lvlclothes = null;

        if (clo.GetCurLvl() > clo.oldLvl)
        {
            //Upou um level, pegar os items!!

            //Aviso: Achievements que concedem level up, e que foram os q atavancaram o level up, já salvarao os clothes de level
            //no LoadLesson. Nesse link aqui a gente vê quais foram os items dos levels que foram upgradados.
            string link = "http://content.example/assista/jogos/webservice/index.php?f=getlvlupclo&oldlvl="+ clo.oldLvl +"&curlvl=" + clo.GetCurLvl();
            splitted.Add(link);
            // A single link goes through the multi-download helper; its first reply is the
            // '?'-separated item list.
            List<string> resp = await clo.DownloadMultipleStringsAsync(splitted);

            string[] exploded2 = resp[0].Split('?');
            // Each piece gets "_Display" and all but the last are joined with a trailing '?':
            // "a?b?" splits into a, b and an empty piece and gives "a_Display?b_Display?".
            for (int i = 0; i < exploded2.Length; i++)
            {
                exploded2[i] = exploded2[i] + "_Display";
                if (i< exploded2.Length-1)
                {
                    lvlclothes += exploded2[i]+"?";
                }
            }
            print("SUPER STRING WITH LEVEL UP CLOTHES: " + lvlclothes);
            if (lvlclothes == "INTERNET_ERROR")
            {
                lvlclothes = null;
            }
            // Recording the new level here keeps the next Setup from fetching the same items
            // again.
            clo.oldLvl = clo.GetCurLvl();
        }
        else
        {
            lvlclothes = null;
        }

        if (exploded[exploded.Length - 1]!=null || lvlclothes!=null)
        {
            clo.achievespopup.SetActive(true);
            clo.achievespopup.GetComponent<AchievementPopUP>().Setup(exploded[exploded.Length - 1], lvlclothes);
        }
    }
    void CreateButton(bool certo)
    {
        GameObject but = Instantiate(bizu);
        but.GetComponent<RectTransform>().SetParent(PPG.transform);
        // Passing false keeps the prefab's local layout instead of its world position; the scale
        // is then set back to 1.
        but.transform.SetParent(PPG.transform, false);
        but.transform.localScale = new Vector3(1f, 1f, 1f);
        // The index text is written a frame later because Destroy is deferred to the end of the
        // frame, and counting siblings now would still include the badges removed in Setup.
        StartCoroutine(IndexNmb(but));
        Debug.Log("but:" + but);
        Debug.Log(but.transform.parent.name);
        // Layer 5 is Unity's built-in UI layer.
        but.layer = 5;
        // Every child without a TextMeshProUGUI is removed, leaving the number text, which
        // IndexNmb later reads as child 0.
        foreach (RectTransform rt in but.transform)
        {
            if (!rt.GetComponent<TextMeshProUGUI>())
            {
                Destroy(rt.gameObject);
            }
        }
        if (certo)
        {
            but.GetComponent<Image>().sprite = scerto;
        }
        else
        {
            but.GetComponent<Image>().sprite = serrado;
        }
    }

    IEnumerator IndexNmb(GameObject but)
    {
        yield return null;
        but.transform.GetChild(0).GetComponent<TextMeshProUGUI>().text = (but.transform.GetSiblingIndex() + 1).ToString();
        but.transform.GetChild(0).gameObject.SetActive(true);
    }
}
