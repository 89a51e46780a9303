/*
 * Makes the colour pickers draw in a fixed order. It takes them from the scene or from the
 * inspector array, sorts them so the highest drawOrder comes first, and writes that order back
 * into the array. It then marks each picker for external drawing, and OnGUI calls their _DrawGUI
 * in that order.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class DrawGUIOrderColorPicker : MonoBehaviour
{
	public bool loadFromScene = true;
	public ColorPicker[] colorPicker;

    private List<ColorPicker> mColorPickerList;

	void Start ()
	{
        if (loadFromScene)
        {
            colorPicker = FindObjectsOfType<ColorPicker>();
        }

		mColorPickerList = new List<ColorPicker>();
		mColorPickerList.AddRange(colorPicker);
		mColorPickerList = mColorPickerList.OrderBy(item => item.drawOrder).ToList();
		mColorPickerList.Reverse();
		mColorPickerList.CopyTo(colorPicker);

		foreach (ColorPicker item in mColorPickerList)
		{
			item.useExternalDrawer = true;
		}
	}

    void OnGUI()
    {
		foreach (ColorPicker item in mColorPickerList)
		{
			item._DrawGUI();
		}
    }
}
