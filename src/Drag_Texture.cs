/*
 * Scales this GUITexture's pixel inset once at Start, from a 480x320 layout to the current screen.
 * The width either fills the screen or scales with it, x is set so the texture is centred on the
 * object's position, and height and y scale with the screen height.
 */
using UnityEngine;

public class Drag_Texture : MonoBehaviour
{

    public bool check_screen_width;

    public Drag_Texture()
    {
    }

    public virtual void Start()
    {
        if (check_screen_width)
        {
            // pixelInset returns a copy of the Rect, so each change is made on a local copy and
            // assigned back. Here the texture stretches to the full screen width, and x =
            // -Screen.width / 2 centres it.
            Rect widthInset = guiTexture.pixelInset;
            widthInset.width = Screen.width;
            guiTexture.pixelInset = widthInset;
            Rect xInset = guiTexture.pixelInset;
            xInset.x = -Screen.width / 2;
            guiTexture.pixelInset = xInset;
        }
        else
        {
            Rect widthInset = guiTexture.pixelInset;
            // Width scales by Screen.width / 480; on a 960-wide screen, a 100-pixel inset becomes
            // 200 and x becomes -100.
            widthInset.width = guiTexture.pixelInset.width * (Screen.width / 480f);
            guiTexture.pixelInset = widthInset;
            Rect xInset = guiTexture.pixelInset;
            xInset.x = -guiTexture.pixelInset.width / 2f;
            guiTexture.pixelInset = xInset;
        }
        Rect heightInset = guiTexture.pixelInset;
        // Height and y both scale by Screen.height / 320; for example, y 10 on a 640-high screen
        // becomes 20.
        heightInset.height = guiTexture.pixelInset.height * (Screen.height / 320f);
        guiTexture.pixelInset = heightInset;
        Rect yInset = guiTexture.pixelInset;
        yInset.y = guiTexture.pixelInset.y * (Screen.height / 320f);
        guiTexture.pixelInset = yInset;
    }

    public virtual void Main()
    {
    }
}
