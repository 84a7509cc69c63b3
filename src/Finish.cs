/*
 * Decides the mission outcome when the object tagged "OurWolf" enters this trigger. If the player
 * is then closer to the wolf than distance, the mission is accomplished at once; otherwise a timer
 * starts. Update then keeps checking: the player coming within range succeeds, and staying out of
 * range past delay_time seconds ends the game.
 */
using UnityEngine;

public class Finish : MonoBehaviour
{

    private Transform player;

    private Transform wolf;

    public float distance = 13f;

    private bool finish_flag;

    public float delay_time = 10f;

    private float finish_time;

    public Finish()
    {
    }

    public virtual void Start()
    {
        // Both tagged objects must exist at Start, because Distance reads these two Transforms.
        player = (Transform)GameObject.FindGameObjectWithTag("Player").GetComponent(typeof(Transform));
        wolf = (Transform)GameObject.FindGameObjectWithTag("OurWolf").GetComponent(typeof(Transform));
    }

    public virtual void OnTriggerEnter(Collider other)
    {
        if (other.transform.root.gameObject.tag != "OurWolf")
        {
            return;
        }
        // The mission succeeds only when Distance() is strictly less than distance.
        if (!(this.distance <= this.Distance()))
        {
            Camera.main.SendMessage("Mission_Accomplished", SendMessageOptions.DontRequireReceiver);
        }
        else
        {
            finish_flag = true;
            finish_time = Time.time;
        }
    }

    public virtual void Update()
    {
        if (!finish_flag)
        {
            return;
        }
        if (!(this.distance <= this.Distance()))
        {
            Camera.main.SendMessage("Mission_Accomplished", SendMessageOptions.DontRequireReceiver);
            // The flag is cleared after either message, so each outcome is sent only once.
            finish_flag = false;
        }
        else
        {
            // Example: with distance 13, delay_time 10 and the trigger at t=50, the game is over
            // on the first frame after t=60 if the player is still more than 13 away. At exactly
            // 13 away, neither outcome fires.
            if (!(Time.time <= finish_time + delay_time) && !(this.distance >= this.Distance()))
            {
                Camera.main.SendMessage("Set_GameOver", true, SendMessageOptions.DontRequireReceiver);
                finish_flag = false;
            }
        }
    }

    public virtual float Distance()
    {
        return ((player.position - wolf.position).magnitude);
    }

    public virtual void Main()
    {
    }
}
