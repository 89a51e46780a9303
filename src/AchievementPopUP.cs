using UnityEngine;

/// <summary>
/// Pop-up after a lesson: lists the achievements just won ('~'-separated "name^description^image")
/// and the clothes a level gain unlocked ('?'-separated paths ending in "_Display").
/// </summary>
public class AchievementPopUP : MonoBehaviour
{
    [SerializeField]
    Clothes_ clo;
    [SerializeField][Space(20f)]
    GameObject AchievementPrefab;
    [SerializeField]
    GameObject ItemPrefab;
    [SerializeField][Space(20f)]
    Transform list;

    public void Setup(string achievements, string clothes){
        foreach(Transform child in list){
            Destroy(child.gameObject);
        }

        if(achievements != null){
            foreach(string entry in achievements.Split('~')){
                if(entry != ""){
                    string[] achiev = entry.Split('^');
                    CreateNewButton(AchievementPrefab).GetComponent<AchievementButton>().Setup(achiev[0], achiev[1], achiev[2], clo);
                }
            }
        }

        if(clothes != null){
            foreach(string path in clothes.Split('?')){
                if(path != ""){
                    string name = path.Substring(path.LastIndexOf('/') + 1).Replace("_Display", "");
                    CreateNewButton(ItemPrefab).GetComponent<ItemButton>().Setup(name, path, clo);
                }
            }
        }
    }

    GameObject CreateNewButton(GameObject prefab){
        GameObject butao = Instantiate(prefab);
        butao.transform.SetParent(list, false);
        // Layer 5 is Unity's built-in UI layer.
        butao.layer = 5;
        return butao;
    }
}
