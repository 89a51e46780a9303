/*
 * Drives the character customisation screen: Setup turns one encoded string per category into item
 * buttons under that category's panel and rewires the tab, colour and back buttons, while Refresh
 * copies the Clothes_ manager's current sprites, colours and name onto the preview images. At most
 * one category panel or the colour panel is open at a time: CloseAndChange and ColorsPanelOpen
 * close the others and tint the matching tab with the selected colour. Item and colour buttons
 * pass their clicks to the manager and pulse the pickup animation. The back button returns to the
 * menu and then asks the manager to save.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class CustomPanel : MonoBehaviour
{
    [Header("Manager")]
    [SerializeField]
    Clothes_ clo;
    [Header("Paineis")]
    [SerializeField]
    GameObject ButtonPrefab;
    [SerializeField]
    GameObject torsopannel, bodypannel, legspannel, headpannel, colorpannel, colortext, facepannel, ColorsBIGPANNEL;

    [Header("Botões")]
    [SerializeField]
    Button eyesb;
    [SerializeField]
    Button skin;
    [SerializeField]
    Button back;
    [SerializeField]
    Button backcolor;
    [SerializeField]
    Button faceb;
    [SerializeField]
    Button troncob, legsb, shoesb, headb;
    [Header("Imagens do personagem")]
    [SerializeField]
    Image head;
    [SerializeField]
    Image pants;
    [SerializeField]
    Image torso;
    [SerializeField]
    Image shoes;
    [SerializeField]
    Image shadow;
    [SerializeField]
    Image body;
    [SerializeField]
    Image face;
    [SerializeField]
    Image mask;
    [SerializeField]
    Image eyes;
    [SerializeField]
    Image tracado;
    [Header("Outros")]
    [SerializeField]
    TextMeshProUGUI name;
    [SerializeField]
    Animator displayAnim;
    [SerializeField]
    AudioSource audioSource;

    /// <summary>
    /// Which colour the manager's SwapColors changes: 0 while the eyes tab opened the colour panel,
    /// 1 for skin, which is also the starting value.
    /// </summary>
    int colorpanelind = 1;
    /// <summary>
    /// Category that OpenLast and closing the colour panel return to; starts at "torso" to match
    /// the tab Setup highlights.
    /// </summary>
    string lastCategory = "torso";

    /// <summary>
    /// Tints for the tab buttons: each open panel's tab gets the selected tint, and UnselectButtons
    /// puts the unselected one back on all tabs.
    /// </summary>
    Color selected = new Color(1.0f, 0.9843137f, 0.45882353f), unselected = new Color(0.3882353f, 0.8901961f, 1.0f);

    public void Refresh()//atualiza as imagens do personagem
    {
        // Turning the object off and on runs its components' disable and enable callbacks before
        // the preview is updated.
        gameObject.SetActive(false);
        gameObject.SetActive(true);

        head.sprite = clo.h.sprite;
        torso.sprite = clo.t.sprite;
        pants.sprite = clo.l.sprite;
        shoes.sprite = clo.s.sprite;
        face.sprite = clo.f.sprite;

        shadow.color = clo.shadows.color;
        body.color = clo.b.color;

        name.text = clo.txt.text;

        eyes.sprite = clo.e.sprite;
        eyes.color = clo.e.color;

        face.sprite = clo.f.sprite;
        face.color = clo.f.color;

        mask.sprite = clo.m.sprite;

        tracado.color = clo.tracado.color;
    }

    /// <summary>
    /// Rebuilds the item buttons for each category. It runs at every login, so the old buttons and
    /// listeners are cleared first.
    /// </summary>
    public void Setup(string s_torso, string s_body, string s_legs, string s_head, string s_color, string s_face)
    {
        // Indexing by childCount works because Destroy is deferred to the end of the frame, so the
        // child count does not shrink while the loop runs; the old buttons stay until then,
        // alongside the new ones.
        for (int i = 0; i < torsopannel.transform.childCount; i++)
        {
            Destroy(torsopannel.transform.GetChild(i).gameObject);
        }
        SetupPanel(s_torso, torsopannel);


        for (int i = 0; i < bodypannel.transform.childCount; i++)
        {
            Destroy(bodypannel.transform.GetChild(i).gameObject);
        }
        SetupPanel(s_body, bodypannel);


        for (int i = 0; i < legspannel.transform.childCount; i++)
        {
            Destroy(legspannel.transform.GetChild(i).gameObject);
        }
        SetupPanel(s_legs, legspannel);


        for (int i = 0; i < headpannel.transform.childCount; i++)
        {
            Destroy(headpannel.transform.GetChild(i).gameObject);
        }
        SetupPanel(s_head, headpannel);

        for (int i = 0; i < facepannel.transform.childCount; i++)
        {
            Destroy(facepannel.transform.GetChild(i).gameObject);
        }
        SetupPanel(s_face, facepannel);


        for (int i = 0; i < colorpannel.transform.childCount; i++)
        {
            Destroy(colorpannel.transform.GetChild(i).gameObject);
        }
        // The colour panel is built from a differently shaped string, so it has its own builder.
        SetupColorPanel(s_color);

        // Setup can run more than once, so old listeners go first; without this, each click would
        // fire once per earlier Setup call.
        eyesb.onClick.RemoveAllListeners();
        skin.onClick.RemoveAllListeners();
        backcolor.onClick.RemoveAllListeners();
        back.onClick.RemoveAllListeners();
        faceb.onClick.RemoveAllListeners();
        troncob.onClick.RemoveAllListeners();
        legsb.onClick.RemoveAllListeners();
        shoesb.onClick.RemoveAllListeners();
        headb.onClick.RemoveAllListeners();

        eyesb.onClick.AddListener(delegate
        {
            ColorsPanelOpen(true);
        }
        );

        skin.onClick.AddListener(delegate
        {
            ColorsPanelOpen(false);
        }
        );

        backcolor.onClick.AddListener(delegate
        {
            ColorsPanelClose();
        }
        );

        // The screen is closed first and the clothes are saved after it.
        back.onClick.AddListener(delegate
        {
            CustomClose();
            SvCloths();
        }
        );

        faceb.onClick.AddListener(delegate
        {
            CloseAndChange("face");
        }
        );

        troncob.onClick.AddListener(delegate
        {
            CloseAndChange("torso");
        }
        );

        legsb.onClick.AddListener(delegate
        {
            CloseAndChange("legs");
        }
        );

        shoesb.onClick.AddListener(delegate
        {
            CloseAndChange("shoes");
        }
        );

        headb.onClick.AddListener(delegate
        {
            CloseAndChange("head");
        }
        );

        // Setup leaves the torso tab highlighted, but does not open or close any panel itself.
        UnselectButtons();
        troncob.GetComponent<Image>().color = selected;
    }

    private void ClosePannels()//fecha os paineis
    {
        // The panel is the object that holds the buttons; the object two levels above it is what
        // is shown or hidden.
        torsopannel.transform.parent.parent.gameObject.SetActive(false);
        bodypannel.transform.parent.parent.gameObject.SetActive(false);
        legspannel.transform.parent.parent.gameObject.SetActive(false);
        headpannel.transform.parent.parent.gameObject.SetActive(false);
        facepannel.transform.parent.parent.gameObject.SetActive(false);

        UnselectButtons();
    }

    private void UnselectButtons()//desseleciona os botões, antes de selecionar o que tu que
    {
        eyesb.GetComponent<Image>().color = unselected;
        skin.GetComponent<Image>().color = unselected;
        troncob.GetComponent<Image>().color = unselected;
        legsb.GetComponent<Image>().color = unselected;
        shoesb.GetComponent<Image>().color = unselected;
        headb.GetComponent<Image>().color = unselected;
        faceb.GetComponent<Image>().color = unselected;
    }

    // abre um painel e fecha os outros baseado no nome do param
    private void CloseAndChange(string wich)
    {
        // The colour panel is not closed by ClosePannels, so it is hidden here on its own.
        audioSource.Play();

        ColorsBIGPANNEL.SetActive(false);

        lastCategory = wich;
        ClosePannels();
        // A name other than these five leaves every panel closed and no tab highlighted, yet still
        // becomes lastCategory.
        switch (wich)
        {
            case "torso":
                torsopannel.transform.parent.parent.gameObject.SetActive(true);
                troncob.GetComponent<Image>().color = selected;
                break;
            case "legs":
                legspannel.transform.parent.parent.gameObject.SetActive(true);
                legsb.GetComponent<Image>().color = selected;
                break;
            case "head":
                headpannel.transform.parent.parent.gameObject.SetActive(true);
                headb.GetComponent<Image>().color = selected;
                break;
            // The shoes tab opens the panel filled from the s_body string.
            case "shoes":
                bodypannel.transform.parent.parent.gameObject.SetActive(true);
                shoesb.GetComponent<Image>().color = selected;
                break;
            case "face":
                facepannel.transform.parent.parent.gameObject.SetActive(true);
                faceb.GetComponent<Image>().color = selected;
                break;
        }
    }

    /// <summary>
    /// Sets the Pickup flag for a single frame and then clears it, so the Animator sees a short
    /// pulse rather than a held state.
    /// </summary>
    IEnumerator PickupAnim()
    {
        audioSource.Play();
        print("Pickup");
        displayAnim.SetBool("Pickup", true);
        yield return null;

        displayAnim.SetBool("Pickup", false);
    }

    public void OpenLast()
    {
        CloseAndChange(lastCategory);
    }

    private void CustomClose()
    {
        clo.audioSource.Play();
        gameObject.SetActive(false);
        clo.menupanel.SetActive(true);
    }

    /// <summary>
    /// Eyes and skin share one set of colour buttons; only colorpanelind and the label tell them
    /// apart.
    /// </summary>
    private void ColorsPanelOpen(bool iseyesb)//abre o painel de cores
    {
        audioSource.Play();
        ClosePannels();
        ColorsBIGPANNEL.SetActive(true);
        if (iseyesb)
        {
            colorpanelind = 0;
            colortext.GetComponent<TextMeshProUGUI>().text = "Olhos";
            eyesb.GetComponent<Image>().color = selected;

        }
        else
        {
            colorpanelind = 1;
            colortext.GetComponent<TextMeshProUGUI>().text = "Pele";
            skin.GetComponent<Image>().color = selected;

        }
    }

    private void ColorsPanelClose()//fecha o painel de cores
    {
        ColorsBIGPANNEL.SetActive(false);
        // Reopens the last category tab, which also plays the click sound again and hides the
        // colour panel a second time.
        OpenLast();
    }

    public void SvCloths()
    {
        clo.SaveClothes();
    }

    private void SetupColorPanel(string s)//cria os botões da cor
    {
        // Each '?'-separated entry is "a^b"; both parts go to the button's SetupColor, so an entry
        // without '^' would fail on specs[1].
        string[] splited = s.Split('?');
        foreach (string item in splited)
        {
            string[] specs = item.Split('^');
            GameObject but = Instantiate(ButtonPrefab);
            but.transform.SetParent(colorpannel.transform, false);
            but.GetComponent<RectTransform>().SetParent(colorpannel.transform);
            // Layer 5 is Unity's built-in UI layer.
            but.layer = 5;
            but.GetComponent<ItemButton>().SetupColor(specs[0], specs[1]);
            // colorpanelind is read when the button is clicked, not when it is built, so the same
            // buttons recolour eyes or skin depending on which tab opened the panel.
            but.GetComponent<Button>().onClick.AddListener(delegate { clo.SwapColors(but.GetComponent<ItemButton>().colornoncoverted, colorpanelind); StartCoroutine(PickupAnim()); });
        }
    }

    private void SetupPanel(string s, GameObject o)//cria os botões dos items/acessórios
    {
        // Format is "items?accessories", each side '~'-separated entries "a^b". For
        // "x^shirt1~y^shirt2?z^hat" two clickable buttons are made with "shirt1_Display" and
        // "shirt2_Display", plus a locked "hat_Display" one; the string must contain a '?' because
        // splited[1] is read.
        string[] splited = s.Split('?');
        string[] splitedItems = splited[0].Split('~');
        string[] splitedAccessories = splited[1].Split('~');

        foreach (string item in splitedItems)
        {
            string[] specs = item.Split('^');
            // Empty entries, as from a trailing '~' or an empty items side, make no button.
            if (item != "")
            {
                CreateNewButton(specs[0], specs[1]+"_Display", o);
            }
        }

        // Accessory entries are shown blacked out and cannot be clicked.
        if (splited[1] != "")
        {
            foreach (string item in splitedAccessories)
            {
                string[] specs = item.Split('^');
                GameObject buttao = CreateNewButton(specs[0], specs[1]+"_Display", o);
                buttao.transform.Find("Image").GetComponent<Image>().color = Color.black;
                buttao.transform.Find("Skin").GetComponent<Image>().color = Color.black;
                buttao.GetComponent<Button>().interactable = false;
            }
        }
    }

    public GameObject CreateNewButton(string name, string add, GameObject panel)
    {
        GameObject but = Instantiate(ButtonPrefab);
        but.transform.SetParent(panel.transform, false);
        but.GetComponent<RectTransform>().SetParent(panel.transform);
        but.layer = 5;
        but.GetComponent<ItemButton>().Setup(name, add, clo);
        // The button is set up with the display name, but the click passes the plain item name:
        // "shirt1_Display" gives "shirt1" to CheckSwapedItem.
        if (add.Contains("_Display"))
            add = add.Remove(add.Length - "_Display".Length);
        but.GetComponent<Button>().onClick.AddListener(delegate
        {
            clo.CheckSwapedItem(add);
            StartCoroutine(PickupAnim());
        });

        return but;
    }
}
