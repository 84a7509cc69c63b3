/*
 * At startup, switches screens no larger than 960x640 to 480x320 fullscreen, then loads the main
 * scene.
 */
using UnityEngine;

public class Resolution : MonoBehaviour
{

    public Resolution()
    {
    }

    public virtual void Awake()
    {
        // Both dimensions must be within the limits; for example, a 960x720 screen keeps its
        // resolution.
        if (Screen.width <= 960)
        {
            if (Screen.height <= 640)
            {
                Screen.SetResolution(480, 320, true);
            }
        }
        Application.LoadLevel("Life Of Leopard Main");
    }

    public virtual void Main()
    {
    }
}
