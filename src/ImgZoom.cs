using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Put on a picture with isPanel false to open the zoom panel, or on the panel with isPanel true to
/// close it.
/// </summary>
public class ImgZoom : MonoBehaviour, IPointerClickHandler
{

    [SerializeField]
    private GameObject zoomPanel;
    [SerializeField]
    private bool isPanel;

    public void OnPointerClick(PointerEventData eventData)
    {
        if (!isPanel)
        {
            // The panel's first child must hold an Image; it gets this picture's sprite before the
            // panel is shown.
            zoomPanel.transform.GetChild(0).GetComponent<UnityEngine.UI.Image>().sprite =
                gameObject.GetComponent<UnityEngine.UI.Image>().sprite;
            Zoom(true);
            return;
        }
        Zoom(false);
    }

    /// <summary>
    /// Abre o menu de zoom
    /// </summary>
    /// <param name="zoom">Se verdadeiro abre o menu de zoom, se falso fecha</param>
    private void Zoom(bool zoom) => zoomPanel.SetActive(zoom);
}
