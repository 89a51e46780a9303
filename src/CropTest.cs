/*
 * Loads one shoe texture and shows it, then crops away fully transparent rows at the top and
 * bottom. It finds the lowest and highest rows with any alpha above zero and builds a full-width
 * sprite over that band.
 */
using UnityEngine;
using UnityEngine.UI;

public class CropTest : MonoBehaviour
{
    public Image img;

    void Start()
    {
        Texture2D tex = Resources.Load<Texture2D>("sprites/Sapatos/tenis-03");
        Sprite spr = Resources.Load<Sprite>("sprites/Sapatos/tenis-03");
        img.sprite = spr;

        int height = tex.height;
        int width = tex.width;

        int minRow = height;
        int maxRow = 0;

        Color[] pixels = tex.GetPixels(0, 0, width, height);

        Sprite cropped;

        for(int i = 0; i < height; i++){
            for(int j = 0; j < width; j++){
                // Pixels are stored row by row from the bottom, so row i starts at i * width.
                if(pixels[j + i * width].a > 0f){
                    if(i < minRow){
                        minRow = i;
                    }
                    if(i > maxRow){
                        maxRow = i;
                    }
                }
            }
        }

        // If opaque pixels fill only rows 10 to 49, the rectangle starts at y 10 with height 40.
        // The pivot is centred, at 100 pixels per unit.
        cropped = Sprite.Create(tex, new Rect(0, minRow, width, maxRow - minRow + 1), new Vector2(0.5f, 0.5f), 100f);
        img.sprite = cropped;
    }
}
