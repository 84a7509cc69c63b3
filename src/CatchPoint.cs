using UnityEngine;

/// <summary>
/// Marks the body part of a ragdoll that the player's mouth hinge holds when it is caught.
/// </summary>
[System.Serializable]
public class CatchPoint : MonoBehaviour {
}
