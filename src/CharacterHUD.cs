/*
 * Draws a small health bar just below a character's on-screen position on each OnGUI pass. Its
 * health values come from the first assigned field among character to character6. The player's
 * Transform is found by the "Player" tag, both in Start and in OnGUI while it is still missing.
 * Drawing stops when there is no player or onOff_Flag is false; CharacterHUD_OnOff sets that flag
 * on every HUD at once.
 */
using UnityEngine;

public class CharacterHUD : MonoBehaviour
{

    public GUISkin Skin;

    /// <summary>
    /// When true, the bar is drawn at any distance from the player.
    /// </summary>
    public bool AlwayShow;

    /// <summary>
    /// Largest world distance between this object and the player at which the bar is drawn, unless
    /// AlwayShow is set.
    /// </summary>
    public float DistanceShow = 10f;

    public Texture2D Bar_hp;

    public Texture2D Bar_sp;

    public Texture2D Bar_st;

    /// <summary>
    /// The fields character to character6 are checked in this order, and only the first one
    /// assigned supplies the health values.
    /// </summary>
    public Weak_Animal_AI character;

    public Attack_Animal_AI character2;

    public ThirdPersonController character3;

    public AiBehaviorsGetHit character4;

    public ThirdPersonController2 character5;

    public Characters_Status character6;

    /// <summary>
    /// The player's Transform; the distance test in OnGUI is measured from it.
    /// </summary>
    private Transform target;

    public bool onOff_Flag = true;

    public CharacterHUD()
    {
    }

    public virtual void Start()
    {
        var targetObj = GameObject.FindGameObjectWithTag("Player");
        if (targetObj)
        {
            target = (Transform)targetObj.GetComponent(typeof(Transform));
        }
    }

    public virtual void Update()
    {
    }

    public virtual void OnGUI()
    {
        // The tag lookup is retried on every GUI pass, so a player that appears after Start is
        // still picked up.
        if (target == null)
        {
            var targetObj = GameObject.FindGameObjectWithTag("Player");
            if (targetObj)
            {
                target = (Transform)targetObj.GetComponent(typeof(Transform));
            }
        }
        if ((target == null) || (!(this.onOff_Flag)))
        {
            return;
        }
        // With no skin assigned, whatever skin is already active stays in use.
        if (Skin != null)
        {
            GUI.skin = Skin;
        }
        // WorldToScreenPoint has its origin at the bottom-left, while GUI rects start at the
        // top-left, so y is flipped below as Screen.height - point.y.
        var point = Camera.main.WorldToScreenPoint(gameObject.transform.position);
        var _dir = (Camera.main.transform.position - transform.position).normalized;
        // _dir points from this object to the camera. For an object in front of the camera, _dir
        // opposes the camera's forward and the dot is negative. The bar is therefore skipped only
        // at 0.6 or more, which means the object lies behind the camera, within about 53 degrees
        // of straight back.
        var dotCheck = Vector3.Dot(_dir, Camera.main.transform.forward);
        if (!(dotCheck >= 0.6f))
        {
            var dist = transform.position - target.position;
            if (AlwayShow || (dist.magnitude <= this.DistanceShow))
            {
                // The 42x28 group is centred horizontally on the point and starts 20 pixels below
                // it; anything drawn inside it is clipped to that area.
                GUI.BeginGroup(new Rect(point.x - 21f, Screen.height - point.y + 20f, 42, 28));
                if (character)
                {
                    // The bar is 40 * health / HPmax pixels wide and 5 high; for example, health
                    // 25 of HPmax 100 gives a 10-pixel bar.
                    GUI.DrawTexture(new Rect(0, 0, 40f / character.HPmax * character.health, 5), Bar_hp);
                }
                else
                {
                    if (character2)
                    {
                        GUI.DrawTexture(new Rect(0, 0, 40f / character2.HPmax * character2.health, 5), Bar_hp);
                    }
                    else
                    {
                        if (character3)
                        {
                            GUI.DrawTexture(new Rect(0, 0, 40f / character3.hpmax * character3.hp, 5), Bar_hp);
                        }
                        else
                        {
                            if (character4)
                            {
                                GUI.DrawTexture(new Rect(0, 0, 40f / character4.HPmax * character4.health, 5), Bar_hp);
                            }
                            else
                            {
                                if (character5)
                                {
                                    GUI.DrawTexture(new Rect(0, 0, 40f / character5.hpmax * character5.hp, 5), Bar_hp);
                                }
                                else
                                {
                                    if (character6)
                                    {
                                        GUI.DrawTexture(new Rect(0, 0, 40f / character6.hpmax * character6.hp, 5), Bar_hp);
                                    }
                                }
                            }
                        }
                    }
                }
                GUI.EndGroup();
            }
        }
    }

    /// <summary>
    /// Toggles only this HUD; while the flag is false, OnGUI returns before drawing.
    /// </summary>
    public virtual void CharacterHUD_SetOnOff(bool flag)
    {
        this.onOff_Flag = flag;
    }

    public virtual void Main()
    {
    }
}
