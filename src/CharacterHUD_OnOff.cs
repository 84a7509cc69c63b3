/*
 * Switches every CharacterHUD in the scene on or off together, along with a RadarArrows component
 * on this same object if there is one.
 */
using UnityEngine;

public class CharacterHUD_OnOff : MonoBehaviour
{

    public CharacterHUD_OnOff()
    {
    }

    public virtual void CharacterHUD_SetOnOff(bool flag)
    {
        CharacterHUD[] huds = (CharacterHUD[])Object.FindObjectsOfType(typeof(CharacterHUD));
        for (int i = 0; i < huds.Length; ++i)
        {
            CharacterHUD hud = huds[i];
            hud.onOff_Flag = flag;
        }
        // Only a RadarArrows on this object is toggled, by enabling or disabling it.
        var radarArrows = (RadarArrows)GetComponent(typeof(RadarArrows));
        if (radarArrows)
        {
            radarArrows.enabled = flag;
        }
    }

    public virtual void Main()
    {
    }
}
