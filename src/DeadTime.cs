/*
 * Destroys its own GameObject deadTime seconds after Awake, using the value set in the inspector.
 */
using UnityEngine;

[System.Serializable]
public class DeadTime : MonoBehaviour {
    public float deadTime;

    public DeadTime() {
    }

    public virtual void Awake() {
        Destroy(this.gameObject, deadTime);
    }

    public virtual void Main() {
    }
}
