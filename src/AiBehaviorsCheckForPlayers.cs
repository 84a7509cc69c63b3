using UnityEngine;

[System.Serializable]
public class AiBehaviorsCheckForPlayers : MonoBehaviour {
    public GameObject player;

    /// <summary>
    /// Keeps the nearest Player-tagged object as the player found, or none when there is none.
    /// </summary>
    public virtual void CheckForPlayers() {
        player = null;
        foreach (GameObject candidate in GameObject.FindGameObjectsWithTag("Player")) {
            if (player == null || (candidate.transform.position - transform.position).magnitude < (player.transform.position - transform.position).magnitude)
                player = candidate;
        }
    }
}
