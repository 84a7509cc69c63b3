/*
 * Synchronizes a character over Photon with a smaller stream than ThirdPersonNetwork: state, hp,
 * position and rotation. In the scene named in Awake, it strips its PhotonView and itself, which
 * leaves the object local. Elsewhere, the owner waits in CheckTerrain before gaining control.
 * Remote copies ease toward each received transform, play only the idle, walk and run animations,
 * and send Blood when the received hp falls.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Photon;
using Boo.Lang.Runtime;
using Object = UnityEngine.Object;

[System.Serializable]
public class ThirdPersonNetwork2 : Photon.MonoBehaviour {
    public ThirdPersonController2 controllerScript;

    Vector3 correctPlayerPos;

    Quaternion correctPlayerRot;

    int attack_animation_cur;

    float temp_hp;

    bool attackEffect_flag = false;

    public ThirdPersonNetwork2() {
        this.correctPlayerPos = Vector3.zero;
        this.correctPlayerRot = Quaternion.identity;
    }

    public virtual void Awake() {
        Debug.Log("Create Player ");
        if ((Application.loadedLevelName == "Life Of Black Tiger Scene Animals")) {
            // Both the PhotonView and this script are removed, so none of the networking below
            // runs in that scene.
            Object.Destroy(this.GetComponent(typeof(PhotonView)));
            Object.Destroy(this);
        }
        else {
            this.controllerScript = ((ThirdPersonController2)(this.GetComponent(typeof(ThirdPersonController2))));
            // The baseline starts at the current hp, so the first packet triggers Blood only if it
            // carries a lower value.
            this.temp_hp = this.controllerScript.hp;
            this.controllerScript.isControllable = false;
            if (photonView.isMine) {
                this.controllerScript.enabled = true;
                GameObject go = GameObject.Find("Button Attack");
                // The owner removes the attack button instead of targeting it; nothing is
                // destroyed when no object has that name.
                if ((go))
                    Object.Destroy(go);
                this.StartCoroutine_Auto(CheckTerrain());
            }
            else {
                this.controllerScript.enabled = true;
                this.gameObject.tag = "Target";
                CharacterController characterController = ((CharacterController)(this.GetComponent(typeof(CharacterController))));
                if ((characterController)) {
                    Object.DestroyImmediate(characterController);
                }
            }
            // Layer and name are set for both the owner and remote copies. Appending viewID gives
            // each copy a distinct name.
            this.gameObject.layer = LayerMask.NameToLayer("Animal");
            this.gameObject.name = (this.gameObject.name + photonView.viewID);
        }
    }

    public virtual IEnumerator CheckTerrain() {
        while (true) {
            yield return new WaitForSeconds(1f);
            GameObject terrain = GameObject.FindWithTag("Terrain");
            if (terrain) {
                this.controllerScript.isControllable = true;
                GameObject panel_progress = GameObject.Find("Panel_Progress");
                if (panel_progress)
                    panel_progress.SetActive(false);
                GameObject uniweb = GameObject.FindWithTag("WebView");
                if (uniweb)
                    uniweb.SendMessage("Close", SendMessageOptions.DontRequireReceiver);
                break;
            }
        }
    }

    public virtual void OnPhotonSerializeView(PhotonStream stream , PhotonMessageInfo info) {
        if (stream.isWriting) {
            // Four values in this order, read back by ReceiveNext in the same order. Both ends of
            // a view must therefore run this class, not ThirdPersonNetwork with its five-value
            // layout.
            stream.SendNext(this.controllerScript._characterState);
            stream.SendNext(this.controllerScript.hp);
            stream.SendNext(this.transform.position);
            stream.SendNext(this.transform.rotation);
        }
        else {
            this.controllerScript._characterState = ((CharacterState)(stream.ReceiveNext()));
            this.controllerScript.hp = RuntimeServices.UnboxSingle(stream.ReceiveNext());
            this.correctPlayerPos = ((Vector3)(stream.ReceiveNext()));
            this.correctPlayerRot = ((Quaternion)(stream.ReceiveNext()));
            if ((this.temp_hp > this.controllerScript.hp)) {
                this.gameObject.SendMessage("Blood", SendMessageOptions.DontRequireReceiver);
            }
            this.temp_hp = this.controllerScript.hp;
        }
    }

    public virtual void Update() {
        if (!photonView.isMine) {
            // Each frame closes a share of about 5 * deltaTime of the remaining gap, roughly 8% at
            // 60 fps. The copy approaches the target smoothly but does not snap onto it before the
            // next packet.
            this.transform.position = Vector3.Lerp(this.transform.position , this.correctPlayerPos , Time.deltaTime * 5);
            this.transform.rotation = Quaternion.Lerp(this.transform.rotation , this.correctPlayerRot , Time.deltaTime * 5);
            // States other than Idle, Walking and Running start no animation here, so whatever
            // clip was playing keeps playing.
            if ((this.controllerScript._characterState == CharacterState.Idle)) {
                this.animation.CrossFade(this.controllerScript.idleAnimation.name);
            }
            else {
                if ((this.controllerScript._characterState == CharacterState.Walking)) {
                    this.animation.CrossFade(this.controllerScript.walkAnimation.name);
                }
                else {
                    if ((this.controllerScript._characterState == CharacterState.Running)) {
                        this.animation.CrossFade(this.controllerScript.runAnimation.name);
                    }
                }
            }
        }
    }
}
