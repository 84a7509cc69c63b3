using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts from an empty scene, as the engine's scene file would.</summary>
public abstract class SceneTest
{
    protected SceneTest() { Engine.Reset(); }

    protected static T Add<T>(string name, float x = 0, float y = 0, float z = 0) where T : Component
    {
        var go = new GameObject(name);
        go.transform.position = new Vector3(x, y, z);
        return go.AddComponent<T>();
    }

    protected static int Count(string name) =>
        Object.FindObjectsOfType(typeof(Transform)).Count(t => t.name == name);

    protected static List<GUIDrawn> Drawn(string control) => GUI.drawn.Where(d => d.control == control).ToList();

    /// <summary>One click of the left mouse button at a screen point.</summary>
    protected static void Click(float x, float y)
    {
        Input.mousePosition = new Vector3(x, y, 0);
        Input.SetMouseButton(0, true);
        Engine.Tick();
        Input.SetMouseButton(0, false);
        Engine.Tick();
    }
}

/// <summary>Receives the messages that the scripts send to objects outside src/.</summary>
public class Recorder : MonoBehaviour
{
    public readonly List<string> got = new List<string>();
    void Set_GameOver(bool over) => got.Add("Set_GameOver");
    void Mission_Accomplished() => got.Add("Mission_Accomplished");
    void SetTarget(Transform target) => got.Add("SetTarget " + target.name);
    void Hunt(int type) => got.Add("Hunt " + type);
    void fadeOut() => got.Add("fadeOut");
    void _TriggerExit() => got.Add("_TriggerExit");
    void Set_Death() => got.Add("Set_Death");
}
