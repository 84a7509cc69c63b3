/*
 * Gives a newly spawned ragdoll one push at Start, applied to the first Rigidbody on this object
 * or its children. In single-player GAME_TYPE 0 or 1, the direction depends on the player's
 * current attack animation and on fish_flag. In every other case one of three directions is picked
 * at random, and fish_flag forces the upward one.
 */
using UnityEngine;

public class Ragdoll_AddForce : MonoBehaviour
{

    public bool fish_flag;

    public Ragdoll_AddForce()
    {
    }

    public virtual void Start()
    {
        Vector3 force = default(Vector3);
        var type = PlayerPrefs.GetInt("GAME_TYPE");
        var rigidbody = (Rigidbody)transform.GetComponentInChildren(typeof(Rigidbody));
        // This branch needs NETWORK 0 together with GAME_TYPE 0 or 1; any other combination uses
        // the three-way random choice below.
        if (((type == 0) || (type == 1)) && (PlayerPrefs.GetInt("NETWORK") == 0))
        {
            var mission = PlayerPrefs.GetInt("MISSION");
            // Mission 28 gets no push at all.
            if (mission == 28)
            {
                return;
            }
            var player_controller = (ThirdPersonController)GameObject.FindWithTag("Player").GetComponent(typeof(ThirdPersonController));
            // Without a ThirdPersonController on the player, force stays zero and AddForce adds
            // nothing.
            if (player_controller)
            {
                force = Vector3.zero;
                // The integer overload of Random.Range excludes the maximum, so rnd is 0 or 1.
                var rnd = Random.Range(0, 2);
                // With attack animation 0 and no fish_flag, the push is back 8000 or down 8000.
                // Otherwise it is up 5000, or right 8000 plus up 5000, all in local directions.
                if (player_controller.attack_animation_cur == 0 && !fish_flag)
                {
                    if (rnd == 0)
                    {
                        force = transform.TransformDirection(Vector3.forward) * -8000;
                    }
                    else
                    {
                        if (rnd == 1)
                        {
                            force = transform.TransformDirection(Vector3.down) * 8000;
                        }
                    }
                }
                else
                {
                    if (rnd == 0)
                    {
                        force = transform.TransformDirection(Vector3.up) * 5000;
                    }
                    else
                    {
                        if (rnd == 1)
                        {
                            force = transform.TransformDirection(Vector3.right) * 8000 + transform.TransformDirection(Vector3.up) * 5000;
                        }
                    }
                }
            }
        }
        else
        {
            // rnd is 0, 1 or 2; with fish_flag it becomes 3, which falls to the last else, so fish
            // are always pushed up by 5000.
            var rnd = Random.Range(0, 3);
            if (fish_flag)
            {
                rnd = 3;
            }
            if (rnd == 0)
            {
                force = transform.TransformDirection(Vector3.forward) * -8000;
            }
            else
            {
                if (rnd == 1)
                {
                    force = transform.TransformDirection(Vector3.down) * 8000;
                }
                else
                {
                    force = transform.TransformDirection(Vector3.up) * 5000;
                }
            }
        }
        rigidbody.AddForce(force);
    }

    public virtual void Main()
    {
    }
}
