/*
 * Configures a UI button either as a clothing item, showing a sprite loaded by resource path with
 * an optional skin overlay, or as a plain color swatch parsed from an "r,g,b" string. OnEnable
 * later keeps the skin overlay matched to the body color of the Clothes_ passed to Setup.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;


public class ItemButton : MonoBehaviour
{
    Image img;
    Image skin;
    TextMeshProUGUI txt;

    [SerializeField]
    Color mycolor;

    [HideInInspector]
    public string colornoncoverted;

    Clothes_ clo;

    /// <summary>
    /// Children named ID, Image and Skin must exist, or Find returns null and GetComponent throws.
    /// </summary>
    public void Setup(string name, string code, Clothes_ c)
    {
        clo = c;
        colornoncoverted = name;
        txt = transform.Find("ID").GetComponent<TextMeshProUGUI>();
        img = transform.Find("Image").GetComponent<Image>();
        skin = transform.Find("Skin").GetComponent<Image>();

        // Alpha 0 hides the button's own background so only the item sprite shows.
        transform.GetComponent<Image>().color = new Vector4(255, 255, 255, 0);

        txt.text = name;
        img.sprite = Resources.Load<Sprite>(code);
        // Only codes containing "Boneco" get a skin tinted to the body color; other items hide the
        // overlay.
        if (code.Contains("Boneco"))
            skin.color = c.b.color;
        else
            skin.enabled = false;
    }

    public void SetupColor(string name, string code)
    {
        var split = code.Split(',');
        
        txt = transform.Find("ID").GetComponent<TextMeshProUGUI>();
        img = transform.Find("Image").GetComponent<Image>();
        skin = transform.Find("Skin").GetComponent<Image>();
        img.gameObject.SetActive(false);


        txt.text = "";

        // For example, "255,128,0" gives (1, 0.502, 0, 1); fewer than three parts throws.
        Color c = new Color(StringTreater(split[0]) , StringTreater(split[1]) , StringTreater(split[2]) , 1);
        GetComponent<Image>().color = c;
        mycolor = c;
        colornoncoverted = code;
        skin.enabled = false;
    }

    float StringTreater(string s) => float.Parse(s)/255;

    private void OnEnable()
    {
        // Only buttons built by Setup have clo, so swatches skip this; a non-interactable item
        // shows a black skin.
        if(skin != null && clo != null)
            if (GetComponent<Button>().interactable)
            {
                if(skin.color != clo.b.color)
                    skin.color = clo.b.color;
            }
            else
            {
                skin.color = Color.black;
            }
    }
}
