using UnityEngine;

[System.Serializable]
public class CircleRotate2 : MonoBehaviour {
    public CircleRotate2() {
    }

    // Update is called once per frame
    public virtual void Update() {
        // Vector3.down scaled by -2 turns about up at 2 degrees per second.
        this.transform.Rotate(Vector3.down * Time.deltaTime * -2f);
    }

    public virtual void Main() {
    }
}
