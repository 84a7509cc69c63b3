/*
 * Shows the average frame rate in the attached GUIText, refreshed every updateInterval seconds.
 */
using UnityEngine;

public class FPS : MonoBehaviour
{

    public float updateInterval = 0.5f;

    private float accum = 0f;

    private int frames = 0;

    private float timeleft;

    public FPS()
    {
    }

    public virtual void Start()
    {
        // Without a GUIText the component disables itself, so Update never runs.
        if (!guiText)
        {
            print("FramesPerSecond needs a GUIText component!");
            enabled = false;
            return;
        }
        timeleft = updateInterval;
        guiText.text = string.Empty;
    }

    public virtual void Update()
    {
        // Sums the rate of each frame and shows their average every updateInterval.
        timeleft -= Time.deltaTime;
        // deltaTime is scaled by timeScale, so this gives the real-time rate of the frame; for
        // example, timeScale 0.5 with deltaTime 0.01 adds 50.
        accum += Time.timeScale / Time.deltaTime;
        ++frames;
        if (timeleft <= 0f)
        {
            guiText.text = (accum / frames).ToString("F2") + " FPS";
            timeleft = updateInterval;
            accum = 0f;
            frames = 0;
        }
    }

    public virtual void Main()
    {
    }
}
