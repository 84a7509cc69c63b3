using UnityEngine;

public class Drag_Texture : MonoBehaviour
{

    public bool check_screen_width;

    public Drag_Texture()
    {
    }

    public virtual void Start()
    {
        if (((bool)(check_screen_width)))
        {
            // The texture is stretched to full screen width and shifted left by half, so it spans
            // the screen centred on its anchor.
            var screenWidth = Screen.width;
            Rect widthInset = guiTexture.pixelInset;
            widthInset.width = ((float)(screenWidth));
            guiTexture.pixelInset = widthInset;
            var screenWidthHalf = -Screen.width / 2;
            Rect xInset = guiTexture.pixelInset;
            xInset.x = ((float)(screenWidthHalf));
            guiTexture.pixelInset = xInset;
        }
        else
        {
            // Width scales from a 480-wide layout: a 100 px inset on a 960 px screen becomes 200
            // px, then it is recentred.
            var screenWidth = ((guiTexture.pixelInset.width) * ((Screen.width) / 480f));
            Rect widthInset = guiTexture.pixelInset;
            widthInset.width = screenWidth;
            guiTexture.pixelInset = widthInset;
            var screenWidthHalf = -guiTexture.pixelInset.width / 2f;
            Rect xInset = guiTexture.pixelInset;
            xInset.x = screenWidthHalf;
            guiTexture.pixelInset = xInset;
        }
        ;
        // Height and y scale from a 320-high layout in both branches: y 40 on a 640 px screen
        // becomes 80.
        var screenHeight = ((guiTexture.pixelInset.height) * ((Screen.height) / 320f));
        Rect heightInset = guiTexture.pixelInset;
        heightInset.height = screenHeight;
        guiTexture.pixelInset = heightInset;
        var screenY = ((guiTexture.pixelInset.y) * ((Screen.height) / 320f));
        Rect yInset = guiTexture.pixelInset;
        yInset.y = screenY;
        guiTexture.pixelInset = yInset;
    }

    public virtual void Main()
    {
    }
}
