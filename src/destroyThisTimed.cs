/*
 * Schedules destruction of its own GameObject destroyTime seconds after Start, five seconds unless
 * set otherwise.
 */
using UnityEngine;
using System;
using Object = UnityEngine.Object;

[System.Serializable]
public class destroyThisTimed : MonoBehaviour {
    
    public float destroyTime;
    
    public destroyThisTimed() {
        this.destroyTime = 5;
    }
    
    public virtual void Start() {
        Object.Destroy(this.gameObject, this.destroyTime);
    }
    
    public virtual void Update() {
    }
    
    public virtual void Main() {
    }
}
