/*
 * Removes a dead animal's ragdoll, unless the mission keeps it. Removal starts after
 * time_destroy_max seconds, once the player is neither eating nor holding this object, or when
 * Start_Destroy is called. Starting removal moves the object to the Ragdoll_No_Eat layer and
 * enables its dissolve effects; Update destroys the root once any dissolve reaches 0.9.
 * Start_Destroy also sends heal to the player as Set_HP, and in network games the component
 * removes itself.
 */
using UnityEngine;

public class Ragdoll_Humans : MonoBehaviour
{

    /// <summary>
    /// Value that Start_Destroy sends with Set_HP; in mission 28 it becomes -1000 for every ragdoll
    /// except the one named in Start.
    /// </summary>
    public float heal = 10f;

    public float time_destroy_max = 30f;

    private float time_destroy_start;

    public float distance_destroy = 30f;

    private Transform player;

    public _ExtraShaders_Dissolve[] dissolve;

    private bool destroy_flag;

    public bool dontDestroy;

    private ThirdPersonController player_controller;

    private int mission;

    public Ragdoll_Humans()
    {
    }

    public virtual void Start()
    {
        // The dissolve effects start disabled and run only once removal begins.
        this.Set_ExtraShaders_Dissolve(false);
        if (PlayerPrefs.GetInt("NETWORK") == 1)
        {
            // The component is removed at once, so Update never runs on it.
            DestroyImmediate(this);
        }
        else
        {
            time_destroy_start = Time.time;
            // An object tagged "Player" with a ThirdPersonController must exist, because Update
            // reads player_controller.
            player = (Transform)GameObject.FindWithTag("Player").GetComponent(typeof(Transform));
            player_controller = (ThirdPersonController)player.GetComponent(typeof(ThirdPersonController));
            mission = PlayerPrefs.GetInt("MISSION");
            // GAME_TYPE 1 takes the mission number from OPEN_MISSION instead of MISSION.
            if (PlayerPrefs.GetInt("GAME_TYPE") == 1)
            {
                mission = PlayerPrefs.GetInt("OPEN_MISSION");
            }
            // In these missions the ragdoll stays until Start_Destroy is called.
            if (mission == 2 || mission == 10 || mission == 17 || mission == 28 || mission == 35)
            {
                dontDestroy = true;
            }
            // A zero limit lets removal begin on the first Update in which the player is neither
            // eating nor holding this object.
            if (mission == 7 || mission == 27 || mission == 32)
            {
                time_destroy_max = 0;
            }
            if ((mission == 28) && (gameObject.name != "WaterBuffalo Ragdoll(Clone)"))
            {
                heal = -1000;
            }
        }
    }

    public virtual void Update()
    {
        if (destroy_flag)
        {
            if (Get_ExtraShaders_Dissolve())
            {
                Destroy(transform.root.gameObject);
            }
        }
        else
        {
            if (dontDestroy)
            {
                return;
            }
            // Example: spawned at t=5 with the 30-second limit, removal starts on the first frame
            // after t=35 in which the player is neither eating nor holding this object.
            if (!(Time.time < time_destroy_start + time_destroy_max) && player_controller._characterState != CharacterState.Eating && player_controller.catch_animal != gameObject)
            {
                this.Init_Start_Destroy();
            }
        }
    }

    public virtual void Init_Start_Destroy()
    {
        gameObject.layer = LayerMask.NameToLayer("Ragdoll_No_Eat");
        this.Set_ExtraShaders_Dissolve(true);
        destroy_flag = true;
    }

    public virtual void Start_Destroy()
    {
        this.Init_Start_Destroy();
        GameObject.FindWithTag("Player").SendMessage("Set_HP", heal, SendMessageOptions.DontRequireReceiver);
    }

    public virtual void Set_ExtraShaders_Dissolve(bool flag)
    {
        for (int i = 0; i < dissolve.Length; ++i)
        {
            dissolve[i].enabled = flag;
        }
    }

    public virtual bool Get_ExtraShaders_Dissolve()
    {
        // With no dissolve components, the root is destroyed on the first Update after removal
        // starts.
        if (dissolve.Length <= 0)
        {
            return true;
        }
        for (int i = 0; i < dissolve.Length; ++i)
        {
            // One component reaching 0.9 is enough to destroy the whole ragdoll.
            if (!(dissolve[i].m_fTime < 0.9f))
            {
                return true;
            }
        }
        return false;
    }

    public virtual void Set_Time_Destroy()
    {
        // Restarts the removal countdown from the current time.
        time_destroy_start = Time.time;
    }

    public virtual void Main()
    {
    }
}
