/*
 * Checks the third-person player controller in a built hunting world: joystick and key movement,
 * attacking animals, damage and death, saved status levels, healing, saving on pause and quit, and
 * eating ragdolls. Player builds the world and one player at the origin and ticks once so start-up
 * has run; Stick finds the on-screen joystick whose position the tests set to steer. Saved levels
 * go into PlayerPrefs before Player is called so the controller reads them at start, and
 * Engine.Reset clears the scene between two setups in one test.
 */
using System;
using UnityEngine;
using Xunit;

public class PlayerTests : SceneTest
{
    static ThirdPersonController Player()
    {
        HuntScene.World();
        ThirdPersonController player = HuntScene.Player(Vector3.zero);
        Engine.Tick();
        return player;
    }

    static UIJoystick Stick() => (UIJoystick)GameObject.FindWithTag("NGUI_JOYSTICK").GetComponent(typeof(UIJoystick));

    [Fact]
    public void Player_walks_with_the_joystick_relative_to_the_camera_and_runs_with_shift()
    {
        ThirdPersonController player = Player();
        // With the camera turned 90 degrees, pushing the stick forward walks the player along
        // world +x, 1.2 to 2 units in a second, with z unchanged; holding LeftShift then runs 4 to
        // 6 units further.
        Camera.main.transform.rotation = Quaternion.Euler(0, 90, 0);
        Stick().position = new Vector2(0, 1);
        Engine.Run(1);
        Assert.Equal(CharacterState.Walking, player._characterState);
        Assert.True(player.animation.IsPlaying("walk"));
        float walked = player.transform.position.x;
        Assert.InRange(walked, 1.2f, 2f);
        Assert.Equal(0f, player.transform.position.z, 2);
        Input.SetKey(KeyCode.LeftShift, true);
        Engine.Run(1);
        Assert.Equal(CharacterState.Running, player._characterState);
        Assert.InRange(player.transform.position.x - walked, 4f, 6f);
        Stick().position = new Vector2(0, 0);
        Input.SetKey(KeyCode.LeftShift, false);
        Engine.Run(1);
        Assert.Equal(CharacterState.Idle, player._characterState);
        Assert.True(player.animation.IsPlaying("idle"));
    }

    [Fact]
    public void Player_attack_damages_the_animal_in_reach_at_the_hit_moment_and_kills_it()
    {
        var info = new GameObject("Info").AddComponent<Recorder>();
        ThirdPersonController player = Player();
        Weak_Animal_AI prey = HuntScene.Prey(new Vector3(0, 0, 1.5f));
        // runSpeed 0 keeps the hurt prey in reach at 1.5 units.
        prey.runSpeed = 0;
        Engine.Tick();
        Input.SetButton("Fire3", true);
        // At 0.4 s the swing is under way but health is still 6; the hit lands by 0.6 s, taking 3
        // and spawning one blood.
        Engine.Run(0.4f);
        Assert.Equal(CharacterState.Attack, player._characterState);
        Assert.Equal(6f, prey.health);
        Engine.Run(0.2f);
        Assert.Equal(3f, prey.health);
        Assert.Equal(1, Count("Blood(Clone)"));
        // Fire3 is released for a tick and pressed again to start a second swing, whose 3 damage
        // kills the prey, which reports Hunt 0 and leaves one ragdoll.
        Engine.Run(0.5f);
        Input.SetButton("Fire3", false);
        Engine.Tick();
        Input.SetButton("Fire3", true);
        Engine.Run(1);
        Assert.True(prey == null);
        Assert.Equal(new[] { "Hunt 0" }, info.got);
        Assert.Equal(1, Count("Rabbit Ragdoll(Clone)"));
        Assert.DoesNotContain(Engine.log, line => line.StartsWith("Error") || line.StartsWith("Exception"));
    }

    [Fact]
    public void Player_damage_is_cut_by_defence_and_death_stops_the_player_and_counts()
    {
        // With STATUS_LEVEL_1 at 10, a hit of 20 leaves 82 of 100 hp, so it takes 18.
        PlayerPrefs.SetInt("STATUS_LEVEL_1", 10);
        ThirdPersonController player = Player();
        player.gameObject.AddComponent<Recorder>();
        player.SendMessage("Damage", 20f);
        Assert.Equal(82f, player.hp, 3);
        Assert.Equal(1, Count("Blood(Clone)"));
        // 200 damage leaves hp at 0, removes control, counts one death, sends Set_Death and sets
        // the wolf_sound_6 clip.
        player.SendMessage("Damage", 200f);
        Assert.Equal((0f, false, CharacterState.Death), (player.hp, player.isControllable, player._characterState));
        Assert.Equal(1, PlayerPrefs.GetInt("DEATH_COUNT"));
        Assert.Contains("Set_Death", ((Recorder)player.GetComponent(typeof(Recorder))).got);
        Assert.Equal("wolf_sound_6", player.audio.clip.name);
        Engine.Tick();
        Assert.True(player.animation.IsPlaying("death"));
        // Damage after death does not count a second death.
        player.SendMessage("Damage", 20f);
        Assert.Equal(1, PlayerPrefs.GetInt("DEATH_COUNT"));
        Engine.Reset();
        // With level 150 a hit of 20 takes nothing, leaving 100.
        PlayerPrefs.SetInt("STATUS_LEVEL_1", 150);
        player = Player();
        player.SendMessage("Damage", 20f);
        Assert.Equal((100f, true), (player.hp, player.isControllable));
    }

    [Fact]
    public void Player_status_comes_from_the_saved_levels_and_a_negative_level_leaves_one_hp()
    {
        // Levels of 10, 5 and 5 in slots 0, 2 and 3 give damage 3.3, attack animation speed 1.5,
        // and 110 as both max hp and hp.
        PlayerPrefs.SetInt("STATUS_LEVEL_0", 10);
        PlayerPrefs.SetInt("STATUS_LEVEL_2", 5);
        PlayerPrefs.SetInt("STATUS_LEVEL_3", 5);
        ThirdPersonController player = Player();
        Assert.Equal((3.3f, 1.5f, 110f, 110f), (player.damage, player.attackAnimationSpeed, player.hpmax, player.hp));
        Engine.Reset();
        // A level of -1 in slot 1 leaves max hp and hp at 1.
        PlayerPrefs.SetInt("STATUS_LEVEL_1", -1);
        player = Player();
        Assert.Equal((1f, 1f), (player.hpmax, player.hp));
    }

    [Fact]
    public void Player_heals_fully_by_Set_HP_is_hurt_by_a_negative_one_and_regenerates_over_time()
    {
        ThirdPersonController player = Player();
        player.SendMessage("Damage", 30f);
        // From 70, Set_HP with 0.5 heals fully to 100, while -30 takes 30 off; no hp returns by
        // 9.9 s, and one comes back by 10.1 s.
        player.SendMessage("Set_HP", 0.5f);
        Assert.Equal(100f, player.hp);
        player.SendMessage("Set_HP", -30f);
        Assert.Equal(70f, player.hp);
        Engine.Run(9.9f);
        Assert.Equal(70f, player.hp);
        Engine.Run(0.2f);
        Assert.Equal(71f, player.hp);
    }

    [Fact]
    public void Player_saves_time_and_status_on_pause_and_quit()
    {
        ThirdPersonController player = Player();
        player.SendMessage("Damage", 30f);
        // Pausing with false saves nothing; with true it saves the day of year, hp 70 and hungry
        // 1000; quitting saves the hour and the current hungry.
        Engine.Pause(false);
        Assert.Equal(0, PlayerPrefs.GetInt("PLAYER_LIFE"));
        Engine.Pause(true);
        Assert.Equal((DateTime.Now.DayOfYear, 70, 1000), (PlayerPrefs.GetInt("DayOfYear"), PlayerPrefs.GetInt("PLAYER_LIFE"), PlayerPrefs.GetInt("PLAYER_HUNGRY")));
        player.hungry = 400;
        Application.Quit();
        Assert.Equal((DateTime.Now.Hour, 400), (PlayerPrefs.GetInt("DATETIME_HOUR"), PlayerPrefs.GetInt("PLAYER_HUNGRY")));
    }

    /// <summary>
    /// Instantiates the rabbit ragdoll from HuntScene.Ragdoll at the given point with no rotation.
    /// </summary>
    static GameObject RagdollAt(Vector3 at) =>
        (GameObject)UnityEngine.Object.Instantiate(HuntScene.Ragdoll("Rabbit Ragdoll"), at, Quaternion.identity);

    [Fact]
    public void Hurt_player_eats_a_ragdoll_to_full_health_and_it_dissolves_away()
    {
        ThirdPersonController player = Player();
        player.SendMessage("Damage", 50f);
        // A ragdoll one unit ahead makes the hurt player eat within 5 s, with eat between 45 and
        // 50 and the second blood effect shown; by 10.1 s hp is full and eating stops.
        GameObject ragdoll = RagdollAt(new Vector3(0, 0, 1));
        Engine.Run(5);
        Assert.Equal(CharacterState.Eating, player._characterState);
        Assert.True(player.animation.IsPlaying("eat"));
        Assert.True(player.BloodEffect2.activeSelf);
        Assert.InRange(player.eat, 45f, 50f);
        Engine.Run(5.1f);
        Assert.Equal((100f, CharacterState.Idle, false), (player.hp, player._characterState, player.BloodEffect2.activeSelf));
        // The eaten ragdoll moves to Ragdoll_No_Eat and is removed between 13 and 13.2 s, after
        // which eat is back to 0.
        Assert.Equal(LayerMask.NameToLayer("Ragdoll_No_Eat"), ragdoll.layer);
        Engine.Run(2.9f);
        Assert.True(ragdoll != null);
        Engine.Run(0.2f);
        Assert.True(ragdoll == null);
        Assert.Equal(0f, player.eat);
    }

    [Fact]
    public void Player_eating_a_ragdoll_with_a_catch_point_catches_it_on_the_mouth_hinge()
    {
        ThirdPersonController player = Player();
        GameObject ragdoll = RagdollAt(new Vector3(0, 0, 1));
        // Check_Catch_Animal is false before the player has been beside the ragdoll a second, true
        // once, and false again after the catch.
        Assert.False(player.Check_Catch_Animal());
        Engine.Run(1);
        Assert.True(player.Check_Catch_Animal());
        // The catch links the hinge on the object tagged Mouse to the rigidbody of the ragdoll's
        // CatchPoint child and moves that child to Ragdoll_No_Eat.
        var hinge = (HingeJoint)GameObject.FindWithTag("Mouse").GetComponent(typeof(HingeJoint));
        Component neck = ragdoll.GetComponentInChildren(typeof(CatchPoint));
        Assert.Same(neck.GetComponent(typeof(Rigidbody)), hinge.connectedBody);
        Assert.Same(ragdoll, player.catch_animal);
        Assert.Equal(LayerMask.NameToLayer("Ragdoll_No_Eat"), neck.gameObject.layer);
        Assert.False(player.Check_Catch_Animal());
        // Forty seconds later the caught ragdoll is still present and the player idle.
        Engine.Run(40);
        Assert.True(ragdoll != null);
        Assert.Equal(CharacterState.Idle, player._characterState);
        Assert.DoesNotContain(Engine.log, line => line.StartsWith("Exception"));
    }

    [Fact]
    public void Player_eating_resumes_after_a_swing_and_stops_while_a_live_animal_is_in_reach()
    {
        ThirdPersonController player = Player();
        RagdollAt(new Vector3(0, 0, 1));
        Engine.Run(1);
        // A single Fire3 press interrupts eating; 1.5 s later the player is eating again, with eat
        // between 14 and 16.
        Input.SetButton("Fire3", true);
        Engine.Tick();
        Input.SetButton("Fire3", false);
        Engine.Run(1.5f);
        Assert.Equal(CharacterState.Eating, player._characterState);
        Assert.InRange(player.eat, 14f, 16f);
        // A live prey one unit away that cannot move stops eating and resets eat to 0.
        Weak_Animal_AI prey = HuntScene.Prey(new Vector3(1, 0, 0));
        prey.runSpeed = prey.walkSpeed = 0;
        Engine.Run(1);
        Assert.Equal((CharacterState.Idle, 0f), (player._characterState, player.eat));
        Assert.DoesNotContain(Engine.log, line => line.StartsWith("Exception"));
    }

    [Fact]
    public void Player_walking_away_from_a_ragdoll_stops_eating_it()
    {
        ThirdPersonController player = Player();
        RagdollAt(new Vector3(0, 0, 1));
        Engine.Run(1);
        // Pulling the stick back walks the player away; after 2 s it is walking, eat is 0 and the
        // blood effect is hidden.
        Stick().position = new Vector2(0, -1);
        Engine.Run(2);
        Assert.Equal((CharacterState.Walking, 0f), (player._characterState, player.eat));
        Assert.False(player.BloodEffect2.activeSelf);
    }
}
