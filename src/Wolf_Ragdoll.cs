/*
 * Waits 1 s, then asks every AiBehaviorsCheckForPlayers object in the scene to rerun
 * CheckForPlayers by message, and removes this ragdoll 10 s later.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class Wolf_Ragdoll : MonoBehaviour
{
    // Use this for initialization
    public IEnumerator Start()
    {
        yield return new WaitForSeconds(1);
        AiBehaviorsCheckForPlayers[] animals_AI = FindObjectsOfType(typeof(AiBehaviorsCheckForPlayers)) as AiBehaviorsCheckForPlayers[];
        foreach (AiBehaviorsCheckForPlayers animal in animals_AI)
            animal.gameObject.SendMessage("CheckForPlayers", SendMessageOptions.DontRequireReceiver);
        yield return new WaitForSeconds(10);
        Destroy(gameObject);
    }

    public virtual void Main() { }
}
