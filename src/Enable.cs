/*
 * Hides this button's parent object when the button is clicked, using a listener added in Awake.
 */
using UnityEngine;
using UnityEngine.UI;

public class Enable : MonoBehaviour
{
    Button btn;

    void Awake()
    {
        btn = GetComponent<Button>();
        btn.onClick.AddListener(() => { DisableComponent(); });
    }

    void DisableComponent(){
        transform.parent.gameObject.SetActive(false);
    }
}
