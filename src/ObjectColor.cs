using UnityEngine;

public class ObjectColor : MonoBehaviour
{
	void OnSetColor(Color color)
	{
		// The renderer's own material is a copy of the shared one, made once, so the colour change
		// affects only this renderer.
		GetComponent<Renderer>().material.color = color;
	}

	void OnGetColor(ColorPicker picker)
	{
		picker.NotifyColor(GetComponent<Renderer>().material.color);
	}
}
