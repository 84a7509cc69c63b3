/*
 * Pings the address in googIP once at Start and logs the round-trip time when the ping completes.
 */
using UnityEngine;
using System.Collections;

public class PingTest : MonoBehaviour
{

    public string googIP = "203.0.113.10";

    public PingTest()
    {
    }

    public virtual void Start()
    {
        StartCoroutine_Auto(this.PingGoogle());
    }

    public virtual IEnumerator PingGoogle()
    {
        Ping googPing = new Ping(googIP);
        // Checks isDone once per frame; yield return null resumes the coroutine on the next frame.
        while (true)
        {
            if (googPing.isDone)
            {
                break;
            }
            yield return null;
        }
        Debug.Log(googPing.time);
    }

    public virtual void Main()
    {
    }
}
