/*
 * When an object whose root is tagged "Player" leaves this trigger, it records mission progress in
 * PlayerPrefs and asks the main camera to move to a fixed scene.
 */
using UnityEngine;

public class Cube : MonoBehaviour
{

    public Cube()
    {
    }

    public virtual void OnTriggerExit(Collider other)
    {
        if (other.transform.root.tag != "Player")
        {
            return;
        }
        PlayerPrefs.SetInt("PLAY_MISSION", 1);
        // GAME_TYPE 1 stores the mission as OPEN_MISSION and GAME_TYPE 0 stores it as MISSION; any
        // other value sets only PLAY_MISSION.
        if (PlayerPrefs.GetInt("GAME_TYPE") == 1)
        {
            PlayerPrefs.SetInt("OPEN_MISSION", 1);
        }
        else
        {
            if (PlayerPrefs.GetInt("GAME_TYPE") == 0)
            {
                PlayerPrefs.SetInt("MISSION", 1);
            }
        }
        Camera.mainCamera.SendMessage("Move_Scene", "Life Of Black Tiger Scene Snow", SendMessageOptions.DontRequireReceiver);
    }

    public virtual void Main()
    {
    }
}
