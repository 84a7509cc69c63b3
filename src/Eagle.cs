/*
 * Any damage kills the bird. The first call to Death reports type to the object named "Info" with
 * a Hunt message, sends _TriggerExit to the player, spawns the ragdoll and destroys this object.
 */
using UnityEngine;

public class Eagle : MonoBehaviour
{

    public int type;

    private bool death_flag;

    public GameObject ragdoll;

    private GameObject player;

    public Eagle()
    {
    }

    public virtual void Start()
    {
        player = GameObject.FindWithTag("Player");
    }

    public virtual void Damage(int _damage)
    {
        // The damage amount is only logged and has no effect on the outcome.
        Debug.Log("Damage: " + _damage);
        this.Death();
    }

    public virtual void Death()
    {
        // Destroy takes effect at the end of the frame, so death_flag stops a second call in that
        // same frame from reporting the hunt or spawning a ragdoll again.
        if (!death_flag)
        {
            death_flag = true;
            if (GameObject.Find("Info"))
            {
                GameObject.Find("Info").SendMessage("Hunt", type, SendMessageOptions.DontRequireReceiver);
            }
            if (player)
            {
                player.SendMessage("_TriggerExit", SendMessageOptions.DontRequireReceiver);
            }
            Instantiate(ragdoll, transform.position, transform.rotation);
            Destroy(gameObject);
        }
    }

    public virtual void Main()
    {
    }
}
