/*
 * Lets a colour picker set and read back the camera's background colour.
 */
using UnityEngine;

public class CameraBgColor : MonoBehaviour
{
	void OnSetColor(Color color)
	{
		GetComponent<Camera>().backgroundColor = color;
	}

	void OnGetColor(ColorPicker picker)
	{
		picker.NotifyColor(GetComponent<Camera>().backgroundColor);
	}
}
