using UnityEngine;

public class CameraScript : MonoBehaviour
{
    float oldie;
    void Start()
    {
        // Keeps a 16:9 view by shrinking the camera rect, e.g. a 4:3 screen gives scaleheight 0.75
        // and bars of 0.125 above and below.
        float targetaspect = 16.0f / 9.0f;
        float windowaspect = (float)Screen.width / Screen.height;
        oldie = windowaspect;
        float scaleheight = windowaspect / targetaspect;
        Camera camera = GetComponent<Camera>();
        // Letterbox if the screen is too narrow
        if (scaleheight<1.0f)
        {
            // determine the rect of the camera in a normalized coordinate within (0,0) and (1,1)
            Rect rect = camera.rect;
            rect.width = 1.0f;
            rect.height = scaleheight;
            rect.x = 0f;
            rect.y = (1.0f - scaleheight) / 2.0f;

            camera.rect = rect;
        }
        else
        {
            // Pillarbox if the screen is too wide

            float scalewidth = 1.0f / scaleheight;

            Rect rect = camera.rect;

            rect.width = scalewidth;
            rect.height = 1.0f;
            rect.x = (1.0f - scalewidth) / 2.0f;
            rect.y = 0f;
            camera.rect = rect;
        }
    }
    private void Update()
    {
        // Recomputes whenever the window's aspect ratio changes.
        if (oldie!=(float)Screen.width/Screen.height)
        {
            Start();
        }
    }
}
