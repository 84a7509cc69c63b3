/*
 * Shows or hides BG and all its children on each mouse click on this object's collider. It starts
 * from shown, so the first click hides, and myCheck records and returns the current state.
 */
using UnityEngine;

[System.Serializable]
public class VisibleBG : MonoBehaviour {
    public bool myCheck;
    public GameObject BG;

    public VisibleBG() {
        myCheck = true;
    }

    public virtual bool OnMouseDown() {
        if ((myCheck == true)) {
            BG.SetActiveRecursively(false);
            myCheck = false;
        } else {
            if ((myCheck == false)) {
                BG.SetActiveRecursively(true);
                myCheck = true;
            }
        }
        return myCheck;
    }

    public virtual void Main() {
    }
}
