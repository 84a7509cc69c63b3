/*
 * Keeps a character in step over Photon. The owning client streams the character's state, attack
 * clip choice, hp, position and rotation, and every other client applies these to its own copy.
 * Awake sets the object up for either role, and the owner waits in CheckTerrain until a terrain
 * exists before it allows control. On remote copies, OnPhotonSerializeView stores each packet, and
 * Update smooths the transform toward it and plays the animation, sound, blood and death cues for
 * the received state. temp_hp, death_flag and attackEffect_flag carry that state between packets
 * and frames.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Photon;
using Boo.Lang.Runtime;
using Object = UnityEngine.Object;

[System.Serializable]
public class ThirdPersonNetwork : Photon.MonoBehaviour {
    public ThirdPersonController controllerScript;

    /// <summary>
    /// Last position and rotation received from the owner; Update moves remote copies toward them.
    /// </summary>
    Vector3 correctPlayerPos;

    Quaternion correctPlayerRot;

    int attack_animation_cur;

    float temp_hp;

    bool attackEffect_flag = false;

    PlayerSound playerSound;

    bool death_flag = false;
    bool first_flag = false;

    /// <summary>
    /// Progress of the position blend toward correctPlayerPos; each packet resets it to 0 and
    /// Update raises it.
    /// </summary>
    float fraction ;

    public ThirdPersonNetwork() {
        this.correctPlayerPos = Vector3.zero;
        this.correctPlayerRot = Quaternion.identity;
    }

    public virtual void Awake() {
        Debug.Log("Create Player ");
        this.controllerScript = ((ThirdPersonController)(this.GetComponent(typeof(ThirdPersonController))));
        this.playerSound = ((PlayerSound)(this.GetComponent(typeof(PlayerSound))));
        this.temp_hp = this.controllerScript.hpmax;
        // Input stays off until CheckTerrain finds a terrain. Only the owner runs that coroutine,
        // so remote copies stay uncontrollable.
        this.controllerScript.isControllable = false;
        this.gameObject.layer = LayerMask.NameToLayer("Animal");
        // Appending the view ID gives each networked copy a distinct name.
        this.gameObject.name = (this.gameObject.name + photonView.viewID);
        if (photonView.isMine) {
            this.controllerScript.enabled = true;
            // The attack button receives this character as its target. DontRequireReceiver keeps
            // the call silent if no script on the button handles it.
            GameObject.Find("Button Attack").SendMessage("Player_AttackOnOff_SetTarget", this.gameObject, SendMessageOptions.DontRequireReceiver);
            this.StartCoroutine_Auto(CheckTerrain());
        }
        else {
            this.controllerScript.enabled = true;
            this.gameObject.tag = "Target";
            // Remote copies lose their CharacterController at once, so only the network data
            // applied in Update moves them.
            CharacterController characterController = ((CharacterController)(this.GetComponent(typeof(CharacterController))));
            if ((characterController)) {
                Object.DestroyImmediate(characterController);
            }
        }
    }

    /// <summary>
    /// Checks once a second for an object tagged Terrain. When one exists, it enables control,
    /// hides the progress panel, asks a WebView-tagged object to close, and ends; until then it
    /// keeps looping.
    /// </summary>
    public virtual IEnumerator CheckTerrain() {
        while (true) {
            yield return new WaitForSeconds(1f);
            GameObject terrain = GameObject.FindWithTag("Terrain");
            Debug.Log(("terrain: " + terrain));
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
            // Writes and reads must keep the same count and order (state, attack index, hp,
            // position, rotation), because ReceiveNext returns values in the order SendNext wrote
            // them.
            stream.SendNext(this.controllerScript._characterState);
            stream.SendNext(this.controllerScript.attack_animation_cur);
            stream.SendNext(this.controllerScript.hp);
            stream.SendNext(this.transform.position);
            stream.SendNext(this.transform.rotation);
        }
        else {
            this.controllerScript._characterState = ((CharacterState)(stream.ReceiveNext()));
            // The received attack index goes into this script's own field rather than the
            // controller's, and Update uses it to choose the attack clip.
            this.attack_animation_cur = RuntimeServices.UnboxInt32(stream.ReceiveNext());
            this.controllerScript.hp = RuntimeServices.UnboxSingle(stream.ReceiveNext());
            this.correctPlayerPos = ((Vector3)(stream.ReceiveNext()));
            this.correctPlayerRot = ((Quaternion)(stream.ReceiveNext()));   
            // The first packet only sets the baseline, so joining when the character is already
            // hurt shows no blood.
            if (first_flag == false)
            {
                this.temp_hp = this.controllerScript.hp;
                first_flag = true;
            }
            // Blood plays whenever hp drops below the baseline, which follows the received hp both ways.
            if ((this.temp_hp > this.controllerScript.hp)) {
                Debug.Log(("temp_hp: " + this.temp_hp));
                Debug.Log(("controllerScript.hp: " + this.controllerScript.hp));
                this.gameObject.SendMessage("Blood", SendMessageOptions.DontRequireReceiver);
            }
            this.temp_hp = this.controllerScript.hp;

            // Each packet restarts the position blend from the current position toward the new
            // target.
            fraction = 0;
        }
    }

    public virtual void Update() {
        if (!photonView.isMine) {
            // fraction rises by 9 per second and Lerp clamps it to 1, so about 0.11 s after a
            // packet the copy sits exactly on the received position. At 60 fps, the first frame
            // covers about 15% of the gap. Rotation instead eases by a fixed 5 * deltaTime each
            // frame.
            fraction += Time.deltaTime * 9;
            this.transform.position = Vector3.Lerp(this.transform.position , this.correctPlayerPos , fraction);
            this.transform.rotation = Quaternion.Lerp(this.transform.rotation , this.correctPlayerRot , Time.deltaTime * 5);
            // Any state other than Death clears death_flag, so the next death plays its cues
            // again.
            if ((this.controllerScript._characterState != CharacterState.Death)) {
                this.death_flag = false;
            }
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
                    else {
                        if ((this.controllerScript._characterState == CharacterState.Death)) {
                            // death_flag limits the death animation, Set_Death and the hp reset to
                            // the first frame of each death. Resetting temp_hp to hpmax makes the
                            // next packet compare against full health.
                            if ((this.death_flag == false)) {
                                this.animation.CrossFade(this.controllerScript.deathAnimation.name);
                                this.gameObject.SendMessage("Set_Death", SendMessageOptions.DontRequireReceiver);
                                this.temp_hp = this.controllerScript.hpmax;
                            }
                            this.death_flag = true;
                        }
                        else {
                            if ((this.controllerScript._characterState == CharacterState.Attack)) {
                                // Both clips get the synced attack speed, whichever one is about
                                // to play.
                                this.animation[this.controllerScript.attackAnimation.name].speed = this.controllerScript.attackAnimationSpeed;
                                this.animation[this.controllerScript.attackAnimation_2.name].speed = this.controllerScript.attackAnimationSpeed;
                                int sound_index ;
                                if ((this.attack_animation_cur == 0)) {
                                    // A clip time of exactly 0 means the clip has not advanced
                                    // yet. This arms the hit effect and plays one of sounds 0 to
                                    // 5, since Random.Range excludes its upper bound for integers.
                                    if ((this.animation[this.controllerScript.attackAnimation.name].time == 0)) {
                                        this.attackEffect_flag = true;

                                        sound_index = UnityEngine.Random.Range(0 , 6);
                                        this.playerSound.SetAudioPlay2(sound_index, false,1);
                                    }
                                    this.animation.CrossFade(this.controllerScript.attackAnimation.name);
                                    // The hit effect fires once per armed swing, when the clip
                                    // passes length / attack_time. For example, a 1.2 s clip with
                                    // attack_time 2 fires at 0.6 s.
                                    if (this.attackEffect_flag == true
                                        && (this.animation[this.controllerScript.attackAnimation.name].time > (this.animation[this.controllerScript.attackAnimation.name].length / this.controllerScript.attack_time))) {
                                        this.controllerScript.Attack_Effect(this.attack_animation_cur);
                                        this.attackEffect_flag = false;
                                    }
                                }
                                else {
                                    // Any index other than 0 uses the second clip, with
                                    // attack_time_2 as its divisor, in the same pattern.
                                    if ((this.animation[this.controllerScript.attackAnimation_2.name].time == 0)) {
                                        this.attackEffect_flag = true;
                                        
                                        sound_index = UnityEngine.Random.Range(0,6);
                                        this.playerSound.SetAudioPlay2(sound_index, false, 1);
                                    }
                                    this.animation.CrossFade(this.controllerScript.attackAnimation_2.name);
                                    if (this.attackEffect_flag == true
                                        && (this.animation[this.controllerScript.attackAnimation_2.name].time > (this.animation[this.controllerScript.attackAnimation_2.name].length / this.controllerScript.attack_time_2))) {
                                        this.controllerScript.Attack_Effect(this.attack_animation_cur);
                                        this.attackEffect_flag = false;
                                    }
                                }
                            }
                            else {
                                if ((this.controllerScript._characterState == CharacterState.Eating)) {
                                    this.animation.CrossFade(this.controllerScript.eatAnimation.name);
                                }
                                else {
                                    if ((this.controllerScript._characterState == CharacterState.howl)) {
                                        this.animation.CrossFade(this.controllerScript.howlAnimation.name);
                                    }
                                }
                            }
                        }
                    }
                }
            }
            // Leaving Attack stops the attack sound, so a swing cut short by another state goes
            // silent.
            if ((this.controllerScript._characterState != CharacterState.Attack)) {
                this.playerSound.AudioStop();
            }
        }
    }
}
