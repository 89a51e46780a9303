/*
 * Fills an achievement button's title and description texts and sets its image sprite from the
 * item looked up by key in Clothes_'s itens.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class AchievementButton : MonoBehaviour
{
    [SerializeField]
    Image img;
    [SerializeField][Space(20f)]
    Text title;
    [SerializeField][Space(20f)]
    Text desc;

    public void Setup(string t, string d, string iurl, Clothes_ c){
        title.text = t;
        desc.text = d;
        img.sprite = c.itens[iurl];
    }
}
