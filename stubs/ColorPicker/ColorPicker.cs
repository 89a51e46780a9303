// Stand-in for the colour-picker asset's ColorPicker, which is not in this project: it asks its
// receiver for the current colour at start, draws a few colour swatches as GUI buttons and sends a
// pressed one to the receiver (OnSetColor), showing it as the current colour.
using UnityEngine;

public class ColorPicker : MonoBehaviour
{
    public GameObject receiver;
    public int drawOrder;
    public bool useExternalDrawer;
    Color current;

    static readonly (string name, Color color)[] swatches =
    {
        ("red", new Color(1, 0, 0)), ("green", new Color(0, 1, 0)), ("blue", new Color(0, 0, 1)), ("white", Color.white)
    };

    void Start()
    {
        receiver.SendMessage("OnGetColor", this);
    }

    public void NotifyColor(Color color)
    {
        current = color;
    }

    void OnGUI()
    {
        if (!useExternalDrawer)
            _DrawGUI();
    }

    public void _DrawGUI()
    {
        GUI.Label(new Rect(10, 10 + drawOrder * 60, 200, 20), name + ": " + current.r + "," + current.g + "," + current.b);
        for (int i = 0; i < swatches.Length; i++)
        {
            if (GUI.Button(new Rect(10 + i * 50, 30 + drawOrder * 60, 45, 25), name + " " + swatches[i].name))
            {
                current = swatches[i].color;
                receiver.SendMessage("OnSetColor", current);
            }
        }
    }
}
