/*
 * Holds a character's health. Damage spawns BloodEffect, subtracts the damage with a floor of
 * zero, and asks the main camera to end the game once health reaches zero.
 */
using UnityEngine;

public class Characters_Status : MonoBehaviour
{

    public float hp = 100f;

    public float hpmax = 100f;

    public GameObject BloodEffect;

    public Characters_Status()
    {
    }

    public virtual void Start()
    {
    }

    public virtual void Damage(float damage)
    {
        Instantiate(BloodEffect, transform.position, transform.rotation);
        hp -= damage;
        // Because of the clamp, every later Damage call at zero health sends Set_GameOver again.
        if (!(hp > 0))
        {
            hp = 0;
        }
        if (hp <= 0)
        {
            Camera.main.SendMessage("Set_GameOver", true, SendMessageOptions.DontRequireReceiver);
        }
    }

    public virtual void Main()
    {
    }
}
