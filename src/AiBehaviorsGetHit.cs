/*
 * Holds only a health value and its maximum, both starting at 1.
 */
using UnityEngine;

[System.Serializable]
public class AiBehaviorsGetHit : MonoBehaviour {
    public float health = 1;
    public float HPmax = 1;
}
