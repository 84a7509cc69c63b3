/*
 * Handles a Move_Scene request: it fades out the object tagged "FadeInOut", waits two seconds,
 * spawns loading_process, and loads the named scene asynchronously.
 */
using UnityEngine;
using System.Collections;

public class MoveScene : MonoBehaviour
{

    public GameObject loading_process;

    private bool key_flag;

    public MoveScene()
    {
    }

    public virtual IEnumerator Move_Scene(string scene)
    {
        // key_flag is set and never cleared here, so only the first request on this component
        // loads a scene and later ones do nothing.
        if (!key_flag)
        {
            key_flag = true;
            GameObject loading = GameObject.FindWithTag("FadeInOut");
            if (loading)
            {
                loading.SendMessage("fadeOut");
            }
            yield return new WaitForSeconds(2);
            if (loading_process)
            {
                Instantiate(loading_process, Vector3.zero, transform.rotation);
            }
            AsyncOperation async = Application.LoadLevelAsync(scene);
            yield return async;
        }
    }

    public virtual void Main()
    {
    }
}
