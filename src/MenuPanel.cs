/*
 * Wires the main menu's four buttons: each of the three panel handlers plays the manager's click
 * sound, hides the menu and shows the galaxy, customisation or achievements panel, while quit
 * closes the application.
 */
using UnityEngine;
using UnityEngine.UI;

public class MenuPanel : MonoBehaviour
{
    public Button play, custom, achieves, quit;

    public Clothes_ clo;

    /// <summary>
    /// Runs at every login; the old listeners are cleared first so each button fires once.
    /// </summary>
    public void Setup()
    {
        play.onClick.RemoveAllListeners();
        custom.onClick.RemoveAllListeners();
        achieves.onClick.RemoveAllListeners();
        quit.onClick.RemoveAllListeners();

        play.onClick.AddListener(delegate
        {
            Play();
        });
        custom.onClick.AddListener(delegate
        {
            Custom();
        });
        achieves.onClick.AddListener(delegate
        {
            Achievments();
        });
        quit.onClick.AddListener(delegate
        {
            Application.Quit();
        });


    }

    private void Achievments()
    {
        clo.audioSource.Play();

        gameObject.SetActive(false);
        // Achievements are loaded before their panel is shown.
        clo.LoadAchieves();
        clo.achievespannel.SetActive(true);
    }

    private void Play()
    {
        clo.audioSource.Play();

        gameObject.SetActive(false);
        clo.galaxypanel.SetActive(true);
        // Called after activation, since GalaxyPanel.Setup shuts the planet down while its panel
        // is hidden.
        clo.galaxypanel.GetComponent<GalaxyPanel>().ShowPlanet();
        
        clo.tabspannel.SetActive(false);
        clo.custompanel.SetActive(false);
    }

    private void Custom()
    {
        clo.audioSource.Play();

        gameObject.SetActive(false);
        clo.custompanel.SetActive(true);
    }
}
