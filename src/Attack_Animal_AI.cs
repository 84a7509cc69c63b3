/*
 * Holds just a health value and its maximum, each starting at 1.
 */
using UnityEngine;

[System.Serializable]
public class Attack_Animal_AI : MonoBehaviour {
    public float health = 1;
    public float HPmax = 1;
}
