/*
 * Drives the animal AI and the wolf ragdoll through a simulated scene and checks the states,
 * positions and objects that result. Each test builds its objects through Hunt, HuntScene or Add,
 * advances the clock with Engine.Run or Engine.Tick, then asserts on fields such as
 * _characterState and health. Engine.Reset clears the scene when a test needs a second setup. The
 * Recorder components on the player and on the Info object keep what they receive in got, which
 * lets the tests check what a dying prey reported.
 */
using UnityEngine;
using Xunit;

public class AnimalTests : SceneTest
{
    /// <summary>
    /// Puts a tagged player at the origin and one prey at the given distance along z, so distance
    /// is the gap the prey has to judge; guardTime and freeWalkTime of 100 keep the prey's own
    /// timers from changing its state unless a test lowers them.
    /// </summary>
    static (Weak_Animal_AI prey, GameObject player) Hunt(float distance)
    {
        var player = new GameObject("Player") { tag = "Player" };
        player.AddComponent<Recorder>();
        Weak_Animal_AI prey = HuntScene.Prey(new Vector3(0, 0, distance));
        prey.guardTime = 100;
        prey.freeWalkTime = 100;
        return (prey, player);
    }

    [Fact]
    public void Prey_flees_from_the_player_within_its_range()
    {
        // At 8 units the prey is expected to see the player and run, ending further out than z = 8
        // after one second.
        var (prey, player) = Hunt(8);
        prey.positionEffect = HuntScene.Child(prey.gameObject, "Marker");
        Engine.Run(1);
        Assert.Equal(CharacterState.Running, prey._characterState);
        Assert.True(prey.transform.position.z > 8);
        Assert.True(prey.animation == null);
        Assert.False(prey.positionEffect.activeSelf);
        // Shrinking the sight range below the 8-unit gap must make the marker active again on the
        // next tick.
        prey.visible_distance = 5;
        Engine.Tick();
        Assert.True(prey.positionEffect.activeSelf);
    }

    [Fact]
    public void Prey_sees_twice_as_far_while_guarding_and_flees_from_wolves_too()
    {
        // At 15 units an idle prey does not react, but forcing Guarding is enough to set it
        // running on the next tick.
        var (prey, _) = Hunt(15);
        Engine.Run(0.5f);
        Assert.Equal(CharacterState.Idle, prey._characterState);
        prey._characterState = CharacterState.Guarding;
        Engine.Tick();
        Assert.Equal(CharacterState.Running, prey._characterState);

        Engine.Reset();
        (prey, _) = Hunt(40);
        // The player at 40 units is too far, but the OurWolf object at 45 is only 5 away from the
        // prey, and that alone must make it run.
        new GameObject("Wolf") { tag = "OurWolf" }.transform.position = new Vector3(0, 0, 45);
        Engine.Run(0.2f);
        Assert.Equal(CharacterState.Running, prey._characterState);
    }

    [Fact]
    public void Prey_idles_then_walks_then_guards_on_its_timers()
    {
        var (prey, _) = Hunt(50);
        // With guardTime 5 the prey is idle at 4.9 s and guarding at 5.1 s; 5.1 s later it is idle
        // again, and freeWalkTime 2 then turns that into walking within 2.1 s.
        prey.guardTime = 5;
        Engine.Run(4.9f);
        Assert.Equal(CharacterState.Idle, prey._characterState);
        Engine.Run(0.2f);
        Assert.Equal(CharacterState.Guarding, prey._characterState);
        Engine.Run(5.1f);
        Assert.Equal(CharacterState.Idle, prey._characterState);
        prey.freeWalkTime = 2;
        Engine.Run(2.1f);
        Assert.Equal(CharacterState.Walking, prey._characterState);
    }

    [Fact]
    public void Prey_takes_damage_with_floating_text_and_blood_then_flees()
    {
        var (prey, _) = Hunt(50);
        prey.FloatingText = HuntScene.Effect("Text");
        Engine.Tick();
        // A hit of 2 must leave health 4, so the prey starts at 6, and being hurt sets it running.
        prey.SendMessage("Damage", 2);
        Assert.Equal((4f, CharacterState.Running), (prey.health, prey._characterState));
        Assert.Equal((1, 1), (Count("Text(Clone)"), Count("Blood(Clone)")));
        // The floating text appears one unit above the prey and is gone within 1.1 s.
        Assert.Equal(prey.transform.position + Vector3.up, GameObject.Find("Text(Clone)").transform.position);
        Engine.Run(1.1f);
        Assert.Equal(0, Count("Text(Clone)"));
    }

    [Fact]
    public void Prey_dies_into_a_ragdoll_with_the_same_skin_and_reports_the_hunt()
    {
        var info = new GameObject("Info").AddComponent<Recorder>();
        var (prey, player) = Hunt(50);
        Engine.Tick();
        string skin = ((Renderer)prey.GetComponentInChildren(typeof(Renderer))).material.mainTexture.name;
        // Two hits of 10 exceed the 6 starting health; the tick afterwards lets the destroyed prey
        // compare equal to null.
        prey.SendMessage("Damage", 10);
        prey.SendMessage("Damage", 10);
        Engine.Tick();
        Assert.True(prey == null);
        Assert.Equal(new[] { "Hunt 0" }, info.got);
        Assert.Equal(new[] { "_TriggerExit" }, ((Recorder)player.GetComponent(typeof(Recorder))).got);
        GameObject ragdoll = GameObject.Find("Rabbit Ragdoll(Clone)");
        // The ragdoll must wear the same Rabbit_ texture the living prey had.
        Assert.Equal(skin, ((Renderer)ragdoll.GetComponentInChildren(typeof(Renderer))).material.mainTexture.name);
        Assert.StartsWith("Rabbit_", skin);
    }

    [Fact]
    public void Wolf_Ragdoll_has_every_AI_check_for_the_nearest_player_then_goes()
    {
        var near = new GameObject("Near") { tag = "Player" };
        near.transform.position = new Vector3(0, 0, 3);
        new GameObject("Far") { tag = "Player" }.transform.position = new Vector3(0, 0, 30);
        // After about one second each AI must hold the nearest tagged player: the one at the
        // origin gets Near, 3 away, and the one at z 28 gets Far, 2 away.
        var first = Add<AiBehaviorsCheckForPlayers>("Bear");
        var second = Add<AiBehaviorsCheckForPlayers>("Boar", 0, 0, 28);
        var wolf = Add<Wolf_Ragdoll>("Wolf Ragdoll");
        Engine.Run(0.9f);
        Assert.Null(first.player);
        Engine.Run(0.2f);
        Assert.Same(near, first.player);
        Assert.Equal("Far", second.player.name);
        // The wolf ragdoll is still present at 10.9 s and gone by 11.1 s.
        Engine.Run(9.8f);
        Assert.True(wolf != null);
        Engine.Run(0.2f);
        Assert.True(wolf == null);
    }
}
