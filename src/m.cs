/*
 * In the character info scene, replaces the renderer's main texture with a resource named
 * "male_f_t" plus a number derived from the selected character index.
 */
using UnityEngine;

public class m : MonoBehaviour
{

    public m()
    {
    }

    public virtual void ChangeTexture(string name)
    {
        // Using material gives this renderer its own material instance, so other renderers that
        // share the material keep their texture.
        renderer.material.mainTexture = ((Texture)(Resources.Load(name)));
    }

    public virtual void Set_ChangeTexture(int _num)
    {
        // Integer division groups indices in threes: 0 to 2 give 1, 3 to 5 give 2, and so on.
        var num = _num / 3 + 1;
        Debug.Log("Set_ChangeTexture: " + num);
        this.ChangeTexture("male_f_t" + num);
    }

    public virtual void Start()
    {
        if (Application.loadedLevelName == "GroupFight_Scene_Character_Info")
        {
            int index = PlayerPrefs.GetInt("SELECT_PLAYER_CHARACTER");
            this.Set_ChangeTexture(index);
        }
    }

    public virtual void Main()
    {
    }
}
