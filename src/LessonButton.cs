/*
 * Labels a lesson button with a name and keeps its id; needs a child named Text holding a legacy
 * Text.
 */
using UnityEngine;
using UnityEngine.UI;

public class LessonButton : MonoBehaviour
{
    [HideInInspector]
    public Text buttontext;
    Image buttonimg;

    int id;
    
    public void Set(string name,int idq)
    {
        id = idq;
        buttontext = transform.Find("Text").gameObject.GetComponent<Text>();
        buttonimg = GetComponent<Image>();
        buttontext.text = name;
    }
    
    
}
