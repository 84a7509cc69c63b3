/*
 * Activates activateThis and its children once more than delay seconds (2 by default) have built
 * up in Update. After that it activates them again on every frame.
 */
using UnityEngine;
using System;
using Object = UnityEngine.Object;

[System.Serializable]
public class activateWithDelay : MonoBehaviour {
    
    public GameObject activateThis;
    
    public float delay;
    
    private float delayTime;
    
    public activateWithDelay() {
        this.delay = 2;
    }
    
    public virtual void Update() {
        this.delayTime = (this.delayTime + Time.deltaTime);
        if ((this.delayTime > this.delay)) {
            this.activateThis.SetActiveRecursively(true);
        }
    }
    
    public virtual void Main() {
    }
}
