/*
 * Exercises the ragdoll scripts on copies of ragdoll prefabs placed along the x axis near a player
 * at the origin. The Ragdoll helper builds the world and the player once per test instance and
 * then reuses them. Each test sets PlayerPrefs keys or component fields, advances the engine, and
 * reads the result: Rigidbody velocity for pushes, a spawned splash, the dissolve state and layer,
 * or the player's state and hp.
 */
using UnityEngine;
using Xunit;

public class RagdollTests : SceneTest
{
    ThirdPersonController player;

    GameObject Ragdoll(string name = "Rabbit Ragdoll", float x = 10)
    {
        // Unity's bool conversion on the player makes this build the world only for the first
        // ragdoll of a test, so later ragdolls in the same test share one player.
        if (!player)
        {
            HuntScene.World();
            player = HuntScene.Player(Vector3.zero);
        }
        // With the default x of 10, the ragdoll lands ten units from the player, who stands at the
        // origin.
        return (GameObject)Object.Instantiate(HuntScene.Ragdoll(name), new Vector3(x, 0, 0), Quaternion.identity);
    }

    /// <summary>
    /// The Rigidbody velocity after one tick is read as the push that Ragdoll_AddForce applied.
    /// </summary>
    static Vector3 Push(GameObject ragdoll) => ((Rigidbody)ragdoll.GetComponent(typeof(Rigidbody))).velocity;

    [Fact]
    public void Ragdoll_AddForce_pushes_by_the_players_attack_and_the_fish_flag()
    {
        GameObject thrown = Ragdoll();
        Engine.Tick();
        Vector3 push = Push(thrown);
        // The test accepts either of two directions for the default push, each with a size of 160.
        Assert.True(push == new Vector3(0, 0, -160) || push == new Vector3(0, -160, 0), push.ToString());
        // A nonzero attack_animation_cur is expected to give an upward push of exactly 100.
        player.attack_animation_cur = 1;
        GameObject lifted = Ragdoll();
        Engine.Tick();
        Assert.Equal(100f, Push(lifted).y);
        // The attack is cleared first, so here only the fish flag gives the upward push.
        player.attack_animation_cur = 0;
        GameObject fish = Ragdoll();
        ((Ragdoll_AddForce)fish.GetComponent(typeof(Ragdoll_AddForce))).fish_flag = true;
        Engine.Tick();
        Assert.Equal(100f, Push(fish).y);
        // Under mission 28, the test expects no push at all.
        PlayerPrefs.SetInt("MISSION", 28);
        GameObject still = Ragdoll();
        Engine.Tick();
        Assert.Equal(Vector3.zero, Push(still));
    }

    [Fact]
    public void Ragdoll_AddForce_in_network_play_always_lifts_a_fish()
    {
        // With NETWORK set, the expected velocity is exactly (0, 100, 0), with no sideways part.
        PlayerPrefs.SetInt("NETWORK", 1);
        GameObject fish = Ragdoll();
        ((Ragdoll_AddForce)fish.GetComponent(typeof(Ragdoll_AddForce))).fish_flag = true;
        Engine.Tick();
        Assert.Equal(new Vector3(0, 100, 0), Push(fish));
    }

    [Fact]
    public void Ragdoll_Fish_splashes_at_the_water_line_when_it_enters_the_water()
    {
        var fish = Add<Ragdoll_Fish>("Fish", 1, 3, 2);
        fish.particle = Engine.Prefab(new GameObject("Splash"));
        fish.gameObject.AddComponent<SphereCollider>();
        // The fish first sits inside this non-water trigger at height 6, so the first tick checks
        // that only the water makes a splash.
        Add<BoxCollider>("Rock", 1, 6, 2).isTrigger = true;
        // The water box is centred at height 0 and is 2 high, so its top is at y 1.
        var water = Add<BoxCollider>("WaterBlue", 1, 0, 2);
        water.isTrigger = true;
        water.size = new Vector3(20, 2, 20);
        fish.transform.position = new Vector3(1, 6, 2);
        Engine.Tick();
        Assert.Equal(0, Count("Splash(Clone)"));
        // Lowering the fish to 1.2 makes its collider overlap the water, and the splash is
        // expected at y 0.8 with the fish's x and z.
        fish.transform.position = new Vector3(1, 1.2f, 2);
        Engine.Tick();
        Assert.Equal(new Vector3(1, 0.8f, 2), GameObject.Find("Splash(Clone)").transform.position);
    }

    [Fact]
    public void Ragdoll_Humans_removes_a_ragdoll_after_its_time_by_dissolving_it()
    {
        GameObject ragdoll = Ragdoll();
        var humans = (Ragdoll_Humans)ragdoll.GetComponent(typeof(Ragdoll_Humans));
        Engine.Run(29.9f);
        Assert.False(humans.dissolve[0].enabled);
        Engine.Run(0.2f);
        Assert.True(humans.dissolve[0].enabled);
        Assert.Equal(LayerMask.NameToLayer("Ragdoll_No_Eat"), ragdoll.layer);
        Engine.Run(3.1f);
        // A destroyed Unity object compares equal to null, so this checks that the ragdoll is gone
        // about 3.2 s after it starts to dissolve.
        Assert.True(ragdoll == null);
    }

    [Theory]
    [InlineData(2, 0, 60, false)]
    [InlineData(0, 17, 60, false)]
    [InlineData(7, 0, 0.1f, true)]
    [InlineData(32, 0, 0.1f, true)]
    public void Ragdoll_Humans_mission_rules_keep_or_hurry_the_removal(int mission, int openMission, float after, bool dissolving)
    {
        PlayerPrefs.SetInt("MISSION", mission);
        PlayerPrefs.SetInt("OPEN_MISSION", openMission);
        // GAME_TYPE becomes 1 only in the case that gives an open mission.
        PlayerPrefs.SetInt("GAME_TYPE", openMission > 0 ? 1 : 0);
        var humans = (Ragdoll_Humans)Ragdoll().GetComponent(typeof(Ragdoll_Humans));
        Engine.Run(after);
        Assert.Equal(dissolving, humans.dissolve[0].enabled);
    }

    [Fact]
    public void Ragdoll_Humans_in_mission_28_kills_the_player_eating_anything_but_the_buffalo()
    {
        PlayerPrefs.SetInt("MISSION", 28);
        // The rabbit sits one unit from the player and the buffalo sits at the default ten.
        var rabbit = (Ragdoll_Humans)Ragdoll(x: 1).GetComponent(typeof(Ragdoll_Humans));
        var buffalo = (Ragdoll_Humans)Ragdoll("WaterBuffalo Ragdoll").GetComponent(typeof(Ragdoll_Humans));
        Engine.Tick();
        Assert.Equal((-1000f, 10f), (rabbit.heal, buffalo.heal));
        // After 11 s, eating the rabbit is expected to leave the player dead with hp 0.
        Engine.Run(11);
        Assert.Equal((CharacterState.Death, 0f), (player._characterState, player.hp));
    }
}
