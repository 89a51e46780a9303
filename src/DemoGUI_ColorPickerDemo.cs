/*
 * Draws two small 12-point text labels stacked in the top-right corner, each 180 pixels wide.
 */
using UnityEngine;

public class DemoGUI_ColorPickerDemo : MonoBehaviour
{
    void Start()
    {
    }

    void OnGUI()
    {
        GUIStyle style = new GUIStyle(GUI.skin.label);
        style.fontSize = 12;
        GUI.Label(new Rect(Screen.width - 180, 10, 180, 80), "Copyright (C) Jane Sample", style);
        GUI.Label(new Rect(Screen.width - 180, 30, 180, 80), "Website http://colorpicker.example", style);
    }
}
