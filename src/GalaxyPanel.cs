/*
 * Builds one lesson-button panel per lesson type, pages between the types with back and forward,
 * and moves the planet display to match. panels and tipos are parallel lists, and position indexes
 * both; GeneratePanels fills them and hands them to Setup. Play opens the current type's panel,
 * and a lesson button hides the galaxy screen and asks the Clothes_ manager to load that lesson.
 * GeneratePanels must run before any of the buttons or ShowPlanet, since they read clo, tabspannel
 * and the lists it sets.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class GalaxyPanel : MonoBehaviour
{
    [SerializeField] planet planetao;

    Clothes_ clo;

    /// <summary>
    /// Panel i holds the buttons for lessons of type tipos[i]; both lists are always rebuilt
    /// together.
    /// </summary>
    List<GameObject> panels = new List<GameObject>();
    List<string> tipos = new List<string>();

    [SerializeField] Button back;
    [SerializeField] Button forward;

    [SerializeField] Button play;
    [SerializeField] Button returntoplanets;

    [SerializeField] Button returntomenu;

    [SerializeField] GameObject Prefab_Button;

    [SerializeField] TextMeshProUGUI planetName;

    /// <summary>
    /// Blocks ChangePos while a swipe animation runs; this class sets it true in SwipeAnim and
    /// false only in Start.
    /// </summary>
    public bool swiping;

    [SerializeField] Animator animator;

    /// <summary>
    /// Index of the shown type, kept between rebuilds.
    /// </summary>
    int position;

    GameObject tabspannel;

    void Start()
    {
        swiping = false;

        back.onClick.RemoveAllListeners();
        forward.onClick.RemoveAllListeners();
        play.onClick.RemoveAllListeners();
        returntoplanets.onClick.RemoveAllListeners();
        returntomenu.onClick.RemoveAllListeners();

        back.onClick.AddListener(delegate
        {
            ChangePos(-1);
        });

        forward.onClick.AddListener(delegate
        {
            ChangePos(1);
        });

        play.onClick.AddListener(delegate
        {
            Play();
        });

        returntoplanets.onClick.AddListener(delegate
        {
            GoBack();
        });

        returntomenu.onClick.AddListener(delegate
        {
            BackToMenu();
        });
    }

    public void GeneratePanels(string[] exploded, GameObject tb, GameObject buttonpannel, Clothes_ cs)
    {
        clo = cs;
        tabspannel = tb;
        bool first = true;
        // The first panel is the scene's template panel, so it is only emptied; every cloned panel
        // is destroyed.
        foreach (GameObject g in panels)
        {
            if (first) // pula o primeiro
            {
                first = false;
                foreach (Transform t in g.transform)
                {
                    Destroy(t.gameObject);
                }
            }
            else
                Destroy(g);
        }
        tipos = new List<string>();
        panels = new List<GameObject>();
        for (int i = 0; i < buttonpannel.transform.childCount; i++)
            Destroy(buttonpannel.transform.GetChild(i).gameObject);


        // The first and last entries of exploded are skipped. Each other entry is "id^title^type":
        // "7^Soma^MATH", "8^Verbos^SCI", "9^Frações^MATH" give tipos MATH, SCI and two panels,
        // with lessons 7 and 9 on the first.
        for (int i = 1; i < exploded.Length - 1; i++)
        {
            string[] specs = exploded[i].Split('^');
            if (tipos.Contains(specs[2])) //se ja tiver um panel para esse tipo
            {
                CreateNewButton(specs[1], specs[0], specs[2]);
            }
            else
            {
                // The first type reuses the template panel itself instead of a clone.
                if (tipos.Count == 0)
                {
                    tipos = new List<string>();
                    panels.Add(buttonpannel);
                    tipos.Add(specs[2]);
                }
                else
                {//criar um novo panel com base no  modelo buttonpannel
                    // The clone copies the template's children, which are removed; by deferred
                    // Destroy they go at the end of the frame.
                    panels.Add(Instantiate(buttonpannel));
                    foreach (Transform t in panels[panels.Count - 1].transform)
                    {
                        Destroy(t.gameObject);
                    }
                    int ind = panels.Count - 1;


                    RectTransform rt = buttonpannel.GetComponent<RectTransform>();
                    //settar o padrão
                    panels[ind].transform.SetParent(buttonpannel.transform.parent);
                    panels[ind].GetComponent<RectTransform>().anchorMax = rt.anchorMax;
                    panels[ind].GetComponent<RectTransform>().anchorMin = rt.anchorMin;
                    // Same anchors and zero offsets make the clone fill exactly the template's
                    // area under the same parent.
                    panels[ind].GetComponent<RectTransform>().offsetMin = new Vector2(0, 0);
                    panels[ind].GetComponent<RectTransform>().offsetMax = new Vector2(0, 0);

                    panels[ind].GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
                    panels[ind].GetComponent<RectTransform>().localPosition = new Vector3(0, 0, 0);

                    // Only Play shows a type's panel, so clones start hidden.
                    panels[ind].SetActive(false);

                    //registrar sua tipagem
                    tipos.Add(specs[2]);
                }
                //então com isso ele cria um botão que corresponde aos detalhes do panel
                CreateNewButton(specs[1], specs[0], specs[2]);
            }
        }

        // Passes the lists just built, which sets the planet name and, while this panel is active,
        // the planet.
        Setup(panels, tipos);
    }


    private void GoBack()
    {
        clo.audioSource.Play();
        gameObject.SetActive(true);
        foreach (GameObject g in panels)
        {
            g.SetActive(false);
        }
        clo.tabspannel.SetActive(false);

        planetao.ComeBack();
    }

    private void BackToMenu()
    {
        clo.audioSource.Play();
        clo.menupanel.SetActive(true);
        gameObject.SetActive(false);
        planetao.ShutDown();
    }

    /// <summary>
    /// The type must already be in tipos, since its index picks the parent panel; GeneratePanels
    /// adds a new type before calling this.
    /// </summary>
    private void CreateNewButton(string title, string id, string type)
    {
        GameObject but = Instantiate(Prefab_Button);
        but.transform.SetParent(panels[tipos.IndexOf(type)].transform, false);
        but.GetComponent<RectTransform>().SetParent(panels[tipos.IndexOf(type)].transform);
        // Pins the button to the top of its panel with a height of one fifth of the screen width.
        but.GetComponent<RectTransform>().SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, 0, Screen.width * 0.2f);
        but.layer = 5;
        // id must parse as an integer lesson id, or int.Parse throws.
        but.GetComponent<LessonButton>().Set(title, int.Parse(id));
        // The id is parsed again in the click handler, when the button is pressed.
        but.GetComponent<Button>().onClick.AddListener(delegate
        { OnClickLessonButton(int.Parse(id)); planetao.ShutDown(); });
    }

    private void OnClickLessonButton(int idl)
    {
        foreach (GameObject g in panels)
        {
            g.SetActive(false);
        }

        tabspannel.SetActive(false);
        clo.LoadLesson(idl);
        this.gameObject.SetActive(false);

        planetao.ShutDown();
    }

    public void Setup(List<GameObject> p, List<string> t)
    {
        panels = p;
        tipos = t;
        // position is kept across rebuilds, but starts again at the first type when there are now
        // fewer types; with none there is no planet to name or show.
        if (position >= tipos.Count)
            position = 0;
        if (tipos.Count == 0)
        {
            planetao.ShutDown();
            return;
        }
        // Types without a case here, such as TEST, leave the previous planet name.
        switch (tipos[position])
        {
            case "MATH":
                planetName.text = "Matemática";
                break;
            case "SCI":
                planetName.text = "Língua Portuguesa";
                break;
            case "MIRIO":
                planetName.text = "Missão Pelnoto";
                break;
        }

        // Planet ids: MATH 1, SCI 0, MIRIO 2, TEST shuts the planet down; other types leave it as
        // it is. While this panel is hidden the planet is always shut down.
        if (gameObject.activeSelf)
        {
            if (tipos[position] == "MATH")
                planetao.SwitchToPlanet(1);
            if (tipos[position] == "SCI")
                planetao.SwitchToPlanet(0);
            if (tipos[position] == "MIRIO")
                planetao.SwitchToPlanet(2);
            if (tipos[position] == "TEST")
                planetao.ShutDown();
        }
        else
            planetao.ShutDown();
    }
    /// <summary>
    /// Same planet mapping as Setup, without the active check or a name update; tipos must not be
    /// empty, as position indexes it.
    /// </summary>
    public void ShowPlanet()
    {
       
        if (tipos[position] == "MATH")
            planetao.SwitchToPlanet(1);
        if (tipos[position] == "SCI")
            planetao.SwitchToPlanet(0);
        if (tipos[position] == "MIRIO")
            planetao.SwitchToPlanet(2);
        if (tipos[position] == "TEST")
            planetao.ShutDown();
    }

    void ChangePos(int i)
    {
        print(swiping);
        // Clicks are dropped while a swipe is in progress.
        if (!swiping)
        {
            if (i == -1)
            {
                SwipeAnim("LeftSwipe");
            }
            else if (i == 1)
            {
                SwipeAnim("RightSwipe");
            }
            // The sound and step run for any value of i, with an animation only for -1 and 1.
            clo.audioSource.Play();
            {
                position += i;

                // Wraps around both ends: with three types, forward from 2 goes to 0 and back from
                // 0 goes to 2.
                if (position < 0)
                {
                    position = panels.Count - 1;
                }
                if (position > panels.Count - 1)
                {
                    position = 0;
                }

                switch (tipos[position])
                {
                    case "MATH":
                        planetName.text = "Matemática";
                        break;
                    case "SCI":
                        planetName.text = "Língua Portuguesa";
                        break;
                    case "MIRIO":
                        planetName.text = "Missão Pelnoto";
                        break;
                }

                // The planet switch waits 0.12 seconds after the swipe starts, but TEST shuts the
                // planet down at once.
                if (tipos[position] == "MATH")
                    StartCoroutine(DelayPlanetSwitch(1));
                if (tipos[position] == "SCI")
                    StartCoroutine(DelayPlanetSwitch(0));
                if (tipos[position] == "MIRIO")
                    StartCoroutine(DelayPlanetSwitch(2));
                if (tipos[position] == "TEST")
                    planetao.ShutDown();
            }
        }
    }

    private void SwipeAnim(string property)
    {
        swiping = true;
        animator.SetBool(property, true);
    }

    IEnumerator DelayPlanetSwitch(int planetID)
    {
        yield return new WaitForSeconds(0.12f);
        planetao.SwitchToPlanet(planetID);
    }

    private void Play()
    {
        clo.audioSource.Play();

        // Shows the panel for the current type together with the tab bar, and sends the planet to
        // the front.
        panels[position].SetActive(true);
        clo.tabspannel.SetActive(true);
        this.gameObject.SetActive(false);
        planetao.GoFront();
    }
}
