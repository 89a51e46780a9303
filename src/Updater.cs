/*
 * Hooks the attached Button so each click opens a fixed game download address through
 * Application.OpenURL.
 */
using UnityEngine;
using UnityEngine.UI;

public class Updater : MonoBehaviour
{
    Button btn;
    
    void Awake() 
    {
        btn = GetComponent<Button>();        
        btn.onClick.AddListener(() => { GameUpdater(); });
    }

    public void GameUpdater()
    {
        Application.OpenURL("https://updates.example/media/jogos/4812/download/game.exe");
    }
}
