using UnityEngine;

[System.Serializable]
public class CircleRotate1 : MonoBehaviour {
    public CircleRotate1() {
    }

    // Update is called once per frame
    public virtual void Update() {
        // Turns 15 degrees per second about local up, independent of frame rate.
        this.transform.Rotate(Vector3.up * Time.deltaTime * 15f);
    }

    public virtual void Main() {
    }
}
