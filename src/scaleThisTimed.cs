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
    
    /// <summary>
    /// All timing and scale values come from the inspector. Unset fields stay zero.
    /// </summary>
    public scaleThisTimed() {
    }
    
    public virtual void Update() {
    }
    
    public virtual void Main() {
    }
}
