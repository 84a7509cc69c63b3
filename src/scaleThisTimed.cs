/*
 * Animates its object's uniform scale on a timeline that counts from the first Update.
 */
using UnityEngine;
using System;
using Object = UnityEngine.Object;

[System.Serializable]
public class scaleThisTimed : MonoBehaviour {
    
    public float scale;
    
    public float delayBeforeBegin;
    
    public float scaleUpTime;
    
    public float remainScaled;
    
    public float scaleDownTime;

    private float timer;
    
    public scaleThisTimed() {
    }
    
    /// <summary>
    /// After delayBeforeBegin, grows from nothing to scale over scaleUpTime, stays for
    /// remainScaled, then shrinks back to nothing over scaleDownTime.
    /// </summary>
    public virtual void Update() {
        this.timer = (this.timer + Time.deltaTime);
        float t = (this.timer - this.delayBeforeBegin);
        // During the delay the existing scale is left untouched.
        if ((t < 0)) {
            return;
        }
        // Past the last phase, size stays 0 and the object remains shrunk to nothing. A
        // zero-length phase fails its own comparison, so its division never runs.
        float size = 0;
        if ((t < this.scaleUpTime)) {
            // With scale 2 and scaleUpTime 1, t = 0.5 gives size 1.
            size = ((this.scale * t) / this.scaleUpTime);
        } else if ((t < (this.scaleUpTime + this.remainScaled))) {
            size = this.scale;
        } else if ((t < ((this.scaleUpTime + this.remainScaled) + this.scaleDownTime))) {
            size = (this.scale * (1 - (((t - this.scaleUpTime) - this.remainScaled) / this.scaleDownTime)));
        }
        this.transform.localScale = new Vector3(size, size, size);
    }
    
    public virtual void Main() {
    }
}
