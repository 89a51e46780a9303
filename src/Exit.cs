/*
 * Quits the application when this object's button is clicked, using a listener added in Awake.
 */
using UnityEngine;
using UnityEngine.UI;

public class Exit : MonoBehaviour
{
    Button btn;
    void Awake()
    {
        btn = GetComponent<Button>();
        btn.onClick.AddListener(()=>{CloseGame();});
    }

    
    void CloseGame(){
        Application.Quit();
    }
}
