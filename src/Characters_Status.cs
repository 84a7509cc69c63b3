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
        Instantiate(BloodEffect, ((Transform)(transform)).position, ((Transform)(transform)).rotation);
        hp -= damage;
        // Health is clamped at zero, so every hit that reaches zero sends Set_GameOver, including
        // further hits after death.
        if (((float)(hp) > ((float)(0)) == false))
        {
            hp = 0;
        }
        ;
        if (((float)(hp) <= ((float)(0))))
        {
            Camera.main.SendMessage("Set_GameOver", true, SendMessageOptions.DontRequireReceiver);
        }
        ;
    }

    public virtual void Main()
    {
    }
}
