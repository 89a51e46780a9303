/*
 * Fakes a press on a button by moving all its children up and down. Pressing drops them to y -5.
 * Release or exit puts them back at the rest height. Coming back in while still held presses them
 * again. Only the y of anchoredPosition changes, so the x layout stays as it is.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

public class BtnTxtFix : MonoBehaviour, IPointerExitHandler, IPointerUpHandler, IPointerDownHandler, IPointerEnterHandler
{
    List<RectTransform> rt;
    private EventTrigger eventTrigger;
    private float pressedPos;
    private float unpressedPos;
    private bool down;

    private void Awake()
    {
        rt = new List<RectTransform>();

        pressedPos = -5;
        // The rest height is 2 when the first child is named Image and 5 otherwise; a button with
        // no children throws here.
        if (transform.GetChild(0).name == "Image") {
            unpressedPos = 2;
        }
        else {
            unpressedPos = 5;
        }

        down = false;

        for (int i = 0; i < transform.childCount; i++)
        {
            rt.Add(transform.GetChild(i).GetComponent<RectTransform>());
            rt[i].anchoredPosition = new Vector2(rt[i].anchoredPosition.x, unpressedPos);
        }


    }

    /// <summary>
    /// down stays true here, so OnPointerEnter can press the children again if the pointer returns
    /// while held.
    /// </summary>
    public void OnPointerExit(PointerEventData eventData)
    {
        for (int i = 0; i < rt.Count; i++)
        {
            rt[i].anchoredPosition = new Vector2(rt[i].anchoredPosition.x, unpressedPos);
        }
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        for (int i = 0; i < rt.Count; i++)
        {
            rt[i].anchoredPosition = new Vector2(rt[i].anchoredPosition.x, unpressedPos);
        }

        down = false;
    }


    public void OnPointerDown(PointerEventData eventData)
    {
        for (int i = 0; i < rt.Count; i++)
        {
            rt[i].anchoredPosition = new Vector2(rt[i].anchoredPosition.x, pressedPos);
        }

        down = true;
    }

    public void OnPointerEnter(PointerEventData eventData)
    {

        if (down)
        {
            for (int i = 0; i < rt.Count; i++)
            {
                rt[i].anchoredPosition = new Vector2(rt[i].anchoredPosition.x, pressedPos);
            }
        }


    }

}
