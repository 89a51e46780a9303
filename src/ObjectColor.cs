using UnityEngine;

public class ObjectColor : MonoBehaviour
{
	void OnSetColor(Color color)
	{
		// Copies the shared material so the colour change affects only this renderer.
		Material material = new Material(GetComponent<Renderer>().sharedMaterial);
		material.color = color;
		GetComponent<Renderer>().material = material;
	}

	void OnGetColor(ColorPicker picker)
	{
		picker.NotifyColor(GetComponent<Renderer>().material.color);
	}
}
