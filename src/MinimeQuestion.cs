/*
 * Copies the avatar's current look from clo onto this smaller set of images: part sprites, tints,
 * the player's name and the serie text. Nothing updates by itself, so Refresh must be called again
 * after clo changes.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class MinimeQuestion : MonoBehaviour
{
    [Header("Manager")]
    public Clothes_ clo;
    [Header("Partes do corpo")]
    public Image head;
    public Image pants;
    public Image torso;
    public Image shoes;
    public Image shadow;
    public Image body;
    public Image face;
    public Image mask;
    public Image eyes;
    public Image tracado;



    [Header("Textos")]
    [SerializeField]
    private TextMeshProUGUI userName;
    [SerializeField]
    private TextMeshProUGUI serie;

    public void Refresh()
    {
        serie.text = clo.serietxt.text;

        head.sprite = clo.h.sprite;
        torso.sprite = clo.t.sprite;
        pants.sprite = clo.l.sprite;
        shoes.sprite = clo.s.sprite;
        face.sprite = clo.f.sprite;
        // Shadow, body and tracado take only a color; their sprites stay as set in the scene.
        shadow.color = clo.shadows.color;

        body.color = clo.b.color;
        userName.text = clo.txt.text;
        eyes.sprite = clo.e.sprite;

        eyes.color = clo.e.color;
        face.sprite = clo.f.sprite;

        face.color = clo.f.color;
        mask.sprite = clo.m.sprite;

        tracado.color = clo.tracado.color;

        // All parts except tracado keep their aspect ratio, so swapped sprites of other shapes are
        // not stretched.
        head.preserveAspect = true;
        torso.preserveAspect = true;
        pants.preserveAspect = true;
        shoes.preserveAspect = true;
        face.preserveAspect = true;
        shadow.preserveAspect = true;
        mask.preserveAspect = true;
        body.preserveAspect = true;
        eyes.preserveAspect = true;

    }
}
