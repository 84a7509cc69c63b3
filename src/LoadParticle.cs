/*
 * After waiting two seconds from Start, spawns particle at this object's position every load_time
 * (1.3) seconds.
 */
using UnityEngine;
using System.Collections;

public class LoadParticle : MonoBehaviour
{

    public GameObject particle;

    private bool load_flag;

    private float load_time = 1.3f;

    private float create_time;

    public LoadParticle()
    {
    }

    public virtual IEnumerator Start()
    {
        // create_time is set before the two-second wait, which is longer than load_time, so the
        // first particle appears on the first Update after the wait.
        create_time = Time.time;
        yield return new WaitForSeconds(2);
        load_flag = true;
    }

    public virtual void Update()
    {
        if (!(load_flag))
        {
            return;
        }
        if (!(Time.time < create_time + load_time))
        {
            Instantiate(particle, transform.position, transform.rotation);
            create_time = Time.time;
        }
    }

    public virtual void Main()
    {
    }
}
