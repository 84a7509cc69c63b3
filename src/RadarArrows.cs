/*
 * An empty serializable script component, with no fields or methods.
 */
using UnityEngine;

[System.Serializable]
public class RadarArrows : MonoBehaviour {
}
