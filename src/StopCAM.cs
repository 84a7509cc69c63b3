/*
 * Toggles camAnim on each mouse click on this object's collider: the first click stops it and the
 * next plays it, and myCheck holds and returns that state.
 */
using UnityEngine;

[System.Serializable]
public class StopCAM : MonoBehaviour {
    public bool myCheck;
    public Animation camAnim;

    public StopCAM() {
        myCheck = true;
    }
    
    public virtual bool OnMouseDown() {
        if ((myCheck == true)) {
            camAnim.animation.Stop();
            myCheck = false;
        } else {
            if ((myCheck == false)) {
                camAnim.animation.Play();
                myCheck = true;
            }
        }
        return myCheck;
    }

    public virtual void Main() {
    }
}
