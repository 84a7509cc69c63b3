/*
 * Each GUI pass draws an optional full-screen fade texture and then a centred loading frame,
 * moving to the next texture in loading_Texture on every call.
 */
using UnityEngine;

public class Loading : MonoBehaviour
{

    public Texture2D[] loading_Texture;

    public Texture2D fadeOutTexture;

    private int loading_count;

    private bool loading_flag;

    public Loading()
    {
    }

    public virtual void Start()
    {
        transform.position = new Vector3(0.5f, 0.5f, 11);
        this.Loading_Scene();
    }

    public virtual void OnGUI()
    {
        // With an empty array nothing is drawn, not even the fade texture.
        if (!(loading_Texture.Length > 0))
        {
            return;
        }
        // A depth of -100 draws over GUI from scripts with a higher depth value.
        GUI.depth = -100;
        if (fadeOutTexture)
        {
            GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), fadeOutTexture);
        }
        // Each frame is centred on the screen; for example, a 64x64 frame on a 480x320 screen is
        // drawn at (208, 128).
        GUI.DrawTexture(new Rect(Screen.width / 2 - loading_Texture[loading_count].width / 2, Screen.height / 2 - loading_Texture[loading_count].height / 2, loading_Texture[loading_count].width, loading_Texture[loading_count].height), loading_Texture[loading_count]);
        // OnGUI can run several times per frame, once for each GUI event, so the index moves on
        // with every call rather than with every rendered frame.
        ++loading_count;
        if (!(loading_count >= loading_Texture.Length))
        {
            return;
        }
        loading_count = 0;
    }

    public virtual void Loading_Scene()
    {
    }

    public virtual void Move_Scene(string scene)
    {
    }

    public virtual void Main()
    {
    }
}
