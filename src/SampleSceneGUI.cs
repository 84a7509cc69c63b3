/*
 * Draws a demo panel with Unity's immediate-mode GUI. On each OnGUI pass it sets the skin, draws a
 * title and eleven small unlabeled buttons in two rows. Clicking a button spawns that button's
 * effect prefab at a fixed height on the vertical axis, with no rotation. Each button's tooltip
 * names its effect, and a label at the bottom shows the tooltip of the button under the mouse.
 */
using UnityEngine;
using System;
using Object = UnityEngine.Object;

[System.Serializable]
public class SampleSceneGUI : MonoBehaviour {
    
    public GUISkin mySkin;
    
    public GameObject effect01;
    
    public GameObject effect02;
    
    public GameObject effect03;
    
    public GameObject effect04;
    
    public GameObject effect05;
    
    public GameObject effect06;
    
    public GameObject effect07;
    
    public GameObject effect08;
    
    public GameObject effect09;
    
    public GameObject effect10;

    public GameObject effect11;

    public SampleSceneGUI() {
    }
    
    public virtual void OnGUI() {
        // The skin applies only to controls drawn after it is set, so it has to be set first in
        // every pass.
        GUI.skin = this.mySkin;
        GUI.Label(new Rect(70, 10, 200, 30), "FT_BloodEffect_Vol01");
        // GUI.Button returns true only on the pass that handles the click, so each click spawns
        // one instance. The empty string leaves the button blank, and the second string is its
        // tooltip. Buttons sit 30 px apart, at x = 10 + 30 * column.
        if (GUI.Button(new Rect(10, 40, 20, 20), new GUIContent(string.Empty, "Blood_Explosion"))) {
            Object.Instantiate(this.effect01, new Vector3(0, 1.1F, 0), Quaternion.Euler(0, 0, 0));
        }
        if (GUI.Button(new Rect(40, 40, 20, 20), new GUIContent(string.Empty, "Blood_FallDown"))) {
            Object.Instantiate(this.effect02, new Vector3(0, 2.1F, 0), Quaternion.Euler(0, 0, 0));
        }
        if (GUI.Button(new Rect(70, 40, 20, 20), new GUIContent(string.Empty, "Blood_Myst_Cone"))) {
            Object.Instantiate(this.effect03, new Vector3(0, 1.5F, 0), Quaternion.Euler(0, 0, 0));
        }
        if (GUI.Button(new Rect(100, 40, 20, 20), new GUIContent(string.Empty, "Blood_Myst_Sphere"))) {
            Object.Instantiate(this.effect04, new Vector3(0, 1.5F, 0), Quaternion.Euler(0, 0, 0));
        }
        if (GUI.Button(new Rect(130, 40, 20, 20), new GUIContent(string.Empty, "Blood_Object"))) {
            Object.Instantiate(this.effect05, new Vector3(0, 0, 0), Quaternion.Euler(0, 0, 0));
        }
        if (GUI.Button(new Rect(160, 40, 20, 20), new GUIContent(string.Empty, "Blood_Splash_Cone"))) {
            Object.Instantiate(this.effect06, new Vector3(0, 1.5F, 0), Quaternion.Euler(0, 0, 0));
        }
        if (GUI.Button(new Rect(190, 40, 20, 20), new GUIContent(string.Empty, "Blood_Splash_Sphere"))) {
            Object.Instantiate(this.effect07, new Vector3(0, 1.5F, 0), Quaternion.Euler(0, 0, 0));
        }
        if (GUI.Button(new Rect(10, 70, 20, 20), new GUIContent(string.Empty, "Blood_Splash01"))) {
            Object.Instantiate(this.effect08, new Vector3(0, 1.5F, 0), Quaternion.Euler(0, 0, 0));
        }
        if (GUI.Button(new Rect(40, 70, 20, 20), new GUIContent(string.Empty, "Blood_Splash02"))) {
            Object.Instantiate(this.effect09, new Vector3(0, 1.5F, 0), Quaternion.Euler(0, 0, 0));
        }
        if (GUI.Button(new Rect(70, 70, 20, 20), new GUIContent(string.Empty, "Blood_Splash03"))) {
            Object.Instantiate(this.effect10, new Vector3(0, 1.5F, 0), Quaternion.Euler(0, 0, 0));
        }
        if (GUI.Button(new Rect(100, 70, 20, 20), new GUIContent(string.Empty, "Blood_Splash04"))) {
            Object.Instantiate(this.effect11, new Vector3(0, 0.5F, 0), Quaternion.Euler(0, 0, 0));
        }
        // GUI.tooltip is filled in by the buttons drawn above in this same pass, so this label
        // must come after them. Placing it at Screen.height - 30 keeps it on the bottom edge at
        // any window size.
        GUI.Label(new Rect(10, Screen.height - 30, 200, 30), GUI.tooltip);
    }
    
    public virtual void Main() {
    }
}
