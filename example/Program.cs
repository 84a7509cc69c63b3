// The start: plays the engine's part. It builds the hunting scene, pushes the joystick toward the
// prey, presses Fire3 when it is in reach, runs frames and prints what happens.
using UnityEngine;

public static class Program
{
    public static void Main()
    {
        // A fixed seed makes every run draw the same random numbers.
        Random.seed = 1;
        HuntScene.World();
        ThirdPersonController player = HuntScene.Player(Vector3.zero);
        Weak_Animal_AI prey = HuntScene.Prey(new Vector3(0, 0, 6));
        var stick = (UIJoystick)GameObject.FindWithTag("NGUI_JOYSTICK").GetComponent(typeof(UIJoystick));
        // This first frame runs Awake and Start on the new scripts before the Damage message
        // reaches the player.
        Engine.Tick();
        player.SendMessage("Damage", 40f);
        // 600 frames of the default 1/30 s each, so 20 seconds of game time.
        for (int frame = 1; frame <= 30 * 20; frame++)
        {
            Vector3 to = prey ? prey.transform.position - player.transform.position : Vector3.zero;
            // 1.6 lies just past the 1.5 radius of the wolf's reach sphere.
            bool near = to.magnitude < 1.6f;
            // Example: with the player at the origin and the prey at (0, 0, 6), the stick gets (0,
            // 1), full deflection straight ahead along z.
            stick.position = near || !prey ? new Vector2(0, 0) : new Vector2(to.normalized.x, to.normalized.z);
            // Fire3 is held only on even frames and released on odd ones, so each even frame
            // counts as a fresh press for GetButtonDown.
            Input.SetButton("Fire3", prey && near && frame % 2 == 0);
            Engine.Tick();
            if (frame % 30 != 0) continue;
            string line = $"t={Time.time:F1} player {player.transform.position} {player._characterState} hp {player.hp:F0}/{player.hpmax:F0}";
            if (prey)
            {
                // GUI.drawn holds only this frame's OnGUI draws, so no DrawTexture means the bar
                // was not drawn.
                GUIDrawn bar = GUI.drawn.Find(d => d.control == "DrawTexture");
                line += $" | prey {prey.transform.position} {prey._characterState} health {prey.health}/{prey.HPmax} bar {(bar != null ? bar.rect.width + "px" : "hidden")}";
            }
            GameObject ragdoll = GameObject.Find("Rabbit Ragdoll(Clone)");
            if (ragdoll)
                line += $" | ragdoll at {ragdoll.transform.position}, eaten {player.eat:F0}/{player.eatmax:F0}, dissolve {((_ExtraShaders_Dissolve)ragdoll.GetComponentInChildren(typeof(_ExtraShaders_Dissolve))).m_fTime:F2}";
            Debug.Log(line);
        }
    }
}
