/*
 * Moves its object like a simple particle. Start randomizes the base forces and speeds. Each
 * frame, Update snaps tiny speeds to zero, speeds them up by the forces, scales them toward speed
 * times dampening and translates in local space. It separately adds a growing gravity fall in
 * world space. The speed fields carry state from frame to frame, so their inspector values are
 * only starting values.
 */
using UnityEngine;
using System;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

[System.Serializable]
public class moveThisAdvanced : MonoBehaviour {
    
    public float translationSpeedX;
    
    public float translationSpeedY;
    
    public float translationSpeedZ;
    
    public float translationSpeedXRnd;
    
    public float translationSpeedYRnd;
    
    public float translationSpeedZRnd;
    
    public float forceX;
    
    public float forceY;
    
    public float forceZ;
    
    public float forceXRnd;
    
    public float forceYRnd;
    
    public float forceZRnd;
    
    public float gravity;
    
    public float dampening;
    
    private float dampeningTargetAtNextSecond;
    
    private float dampeningTime;
    
    public float speedTreshold;
    
    private float gravityAdd;
    
    public moveThisAdvanced() {
        this.translationSpeedY = 1;
        this.gravity = -10;
        this.dampening = 1;
        this.speedTreshold = 0.001f;
    }
    
    /// <summary>
    /// Each value becomes its base plus a uniform offset in [-rnd/2, rnd/2]. For example, forceY 0
    /// with forceYRnd 4 lands between -2 and 2.
    /// </summary>
    public virtual void Start() {
        this.forceX = (this.forceX + ((Random.value * this.forceXRnd) - (this.forceXRnd / 2)));
        this.forceY = (this.forceY + ((Random.value * this.forceYRnd) - (this.forceYRnd / 2)));
        this.forceZ = (this.forceZ + ((Random.value * this.forceZRnd) - (this.forceZRnd / 2)));
        this.translationSpeedX = (this.translationSpeedX + ((this.translationSpeedXRnd * Random.value) - (this.translationSpeedXRnd / 2)));
        this.translationSpeedY = (this.translationSpeedY + ((this.translationSpeedYRnd * Random.value) - (this.translationSpeedYRnd / 2)));
        this.translationSpeedZ = (this.translationSpeedZ + ((this.translationSpeedZRnd * Random.value) - (this.translationSpeedZRnd / 2)));
    }
    
    public virtual void Update() {
        // Speeds smaller in size than speedTreshold become exactly zero before forces are added,
        // so dampened speeds settle at zero when no force drives them.
        if ((Mathf.Abs(this.translationSpeedX) < this.speedTreshold)) {
            this.translationSpeedX = 0;
        }
        if ((Mathf.Abs(this.translationSpeedY) < this.speedTreshold)) {
            this.translationSpeedY = 0;
        }
        if ((Mathf.Abs(this.translationSpeedZ) < this.speedTreshold)) {
            this.translationSpeedZ = 0;
        }
        this.translationSpeedX = (this.translationSpeedX + (Time.deltaTime * this.forceX));
        this.translationSpeedY = (this.translationSpeedY + (Time.deltaTime * this.forceY));
        this.translationSpeedZ = (this.translationSpeedZ + (Time.deltaTime * this.forceZ));
        // dampeningTime grows for the object's whole life and Mathf.Lerp clamps it to 1, so the
        // pull toward speed * dampening strengthens over the first second. With dampening 0.9 at
        // dampeningTime 0.5, a speed is scaled by 0.95; after one second it is scaled by the full
        // 0.9 each frame. The default dampening of 1 leaves speeds unchanged.
        this.dampeningTime = (this.dampeningTime + Time.deltaTime);
        this.dampeningTargetAtNextSecond = (this.translationSpeedX * this.dampening);
        this.translationSpeedX = Mathf.Lerp(this.translationSpeedX, this.dampeningTargetAtNextSecond, this.dampeningTime);
        this.dampeningTargetAtNextSecond = (this.translationSpeedY * this.dampening);
        this.translationSpeedY = Mathf.Lerp(this.translationSpeedY, this.dampeningTargetAtNextSecond, this.dampeningTime);
        this.dampeningTargetAtNextSecond = (this.translationSpeedZ * this.dampening);
        this.translationSpeedZ = Mathf.Lerp(this.translationSpeedZ, this.dampeningTargetAtNextSecond, this.dampeningTime);
        this.transform.Translate((new Vector3(this.translationSpeedX, this.translationSpeedY, this.translationSpeedZ) * Time.deltaTime));
        // gravityAdd is an accumulated fall speed applied in world space. Gravity therefore pulls
        // straight down whatever the object's rotation, and dampening never slows it. With gravity
        // -10, after 0.5 s the object falls at about 5 units per second.
        this.gravityAdd = (this.gravityAdd + (this.gravity * Time.deltaTime));
        this.transform.Translate((new Vector3(0, this.gravityAdd, 0) * Time.deltaTime), Space.World);
    }
    
    public virtual void Main() {
    }
}
