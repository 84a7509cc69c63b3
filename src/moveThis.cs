/*
 * Moves its object each frame by the speed vector times the frame time, in local space, so speeds
 * are in units per second. The default is one unit per second along local Y.
 */
using UnityEngine;
using System;
using Object = UnityEngine.Object;

[System.Serializable]
public class moveThis : MonoBehaviour {
    
    public float translationSpeedX;
    
    public float translationSpeedY;
    
    public float translationSpeedZ;
    
    public moveThis() {
        this.translationSpeedY = 1;
    }
    
    public virtual void Update() {
        this.transform.Translate((new Vector3(this.translationSpeedX, this.translationSpeedY, this.translationSpeedZ) * Time.deltaTime));
    }
    
    public virtual void Main() {
    }
}
