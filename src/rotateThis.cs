/*
 * Spins its object about its local axes by the three speeds in degrees per second, 90 about X by
 * default. Update rebuilds the vector from the fields every frame, so changes to them take effect
 * at once.
 */
using UnityEngine;
using System;
using Object = UnityEngine.Object;

[System.Serializable]
public class rotateThis : MonoBehaviour {
    
    public float rotationSpeedX;
    
    public float rotationSpeedY;
    
    public float rotationSpeedZ;
    
    public Vector3 rotationVector;
    
    public rotateThis() {
        this.rotationSpeedX = 90;
        this.rotationVector = new Vector3(this.rotationSpeedX, this.rotationSpeedY, this.rotationSpeedZ);
    }
    
    public virtual void Update() {
        this.transform.Rotate((new Vector3(this.rotationSpeedX, this.rotationSpeedY, this.rotationSpeedZ) * Time.deltaTime));
    }
    
    public virtual void Main() {
    }
}
