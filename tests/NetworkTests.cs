/*
 * Checks the Photon sync between an owned player and its remote copy without any network.
 * Networked builds a player through HuntScene.Player, gives its PhotonView the id 1001 when owned
 * and 2001 otherwise, and adds the component under test. Send writes once from the owner and feeds
 * those bytes straight into the remote copy's read. Tests then advance the clock so the remote
 * copy can apply what it read, and check its state, hp, position, animation, blood clones and
 * attack clones.
 */
using UnityEngine;
using Xunit;

public class NetworkTests : SceneTest
{
    static T Networked<T>(bool mine, System.Type controller = null) where T : Component
    {
        ThirdPersonController player = HuntScene.Player(Vector3.zero, mine, controller);
        ((PhotonView)player.GetComponent(typeof(PhotonView))).viewID = mine ? 1001 : 2001;
        return player.gameObject.AddComponent<T>();
    }

    /// <summary>The owner takes a state, hp and place; what it writes, the remote copy reads, as
    /// the network would hand it on.</summary>
    static void Send(ThirdPersonController owner, CharacterState state, float hp, Vector3 at,
        System.Action<PhotonStream, PhotonMessageInfo> write, System.Action<PhotonStream, PhotonMessageInfo> read)
    {
        owner._characterState = state;
        owner.hp = hp;
        owner.transform.position = at;
        // The written stream's bytes become a reading stream, so the remote copy reads exactly
        // what the owner wrote, in the same order.
        var written = new PhotonStream(true);
        write(written, new PhotonMessageInfo());
        read(new PhotonStream(false, written.ToArray()), new PhotonMessageInfo());
    }

    [Fact]
    public void Remote_copy_reads_the_owners_state_hp_and_place_and_plays_them()
    {
        HuntScene.World();
        var owner = Networked<ThirdPersonNetwork>(true);
        var remote = Networked<ThirdPersonNetwork>(false);
        remote.gameObject.AddComponent<Recorder>();
        Engine.Tick();
        // On start the remote copy is tagged Target and loses its CharacterController; the owner
        // stays uncontrollable until an object tagged Terrain exists, and one second after one is
        // added it can be controlled.
        Assert.Equal(("Wolf1001", "Wolf2001", "Target"), (owner.name, remote.name, remote.tag));
        Assert.True(remote.GetComponent(typeof(CharacterController)) == null);
        Assert.False(owner.controllerScript.isControllable);
        new GameObject("Terrain") { tag = "Terrain" };
        Engine.Run(1);
        Assert.True(owner.controllerScript.isControllable);

        Send(owner.controllerScript, CharacterState.Walking, 80, new Vector3(3, 0, 4), owner.OnPhotonSerializeView, remote.OnPhotonSerializeView);
        Engine.Run(0.2f);
        Assert.Equal((CharacterState.Walking, 80f), (remote.controllerScript._characterState, remote.controllerScript.hp));
        Assert.Equal(new Vector3(3, 0, 4), remote.transform.position);
        Assert.True(remote.animation.IsPlaying("walk"));
        // The first received hp of 80 spawns no blood.
        Assert.Equal(0, Count("Blood(Clone)"));
        // Going from 80 up to 100 spawns none, but falling from 100 to 90 spawns one, so only a
        // drop in hp bleeds.
        Send(owner.controllerScript, CharacterState.Walking, 100, new Vector3(3, 0, 4), owner.OnPhotonSerializeView, remote.OnPhotonSerializeView);
        Send(owner.controllerScript, CharacterState.Walking, 90, new Vector3(3, 0, 4), owner.OnPhotonSerializeView, remote.OnPhotonSerializeView);
        Assert.Equal(1, Count("Blood(Clone)"));

        // Death at hp 0 is a drop, so it adds a second blood, plays death and sends Set_Death to
        // the remote object.
        Send(owner.controllerScript, CharacterState.Death, 0, new Vector3(3, 0, 4), owner.OnPhotonSerializeView, remote.OnPhotonSerializeView);
        Engine.Run(0.2f);
        Assert.Equal(2, Count("Blood(Clone)"));
        Assert.True(remote.animation.IsPlaying("death"));
        Assert.Equal(new[] { "Set_Death" }, ((Recorder)remote.GetComponent(typeof(Recorder))).got);
    }

    [Fact]
    public void Remote_copy_of_an_attacking_owner_spawns_the_attack_effect_once_a_swing()
    {
        HuntScene.World();
        var owner = Networked<ThirdPersonNetwork>(true);
        var remote = Networked<ThirdPersonNetwork>(false);
        Engine.Tick();
        ((destroyThisTimed)remote.controllerScript.attackEffect.GetComponent(typeof(destroyThisTimed))).destroyTime = 10;
        Send(owner.controllerScript, CharacterState.Attack, 100, Vector3.zero, owner.OnPhotonSerializeView, remote.OnPhotonSerializeView);
        // The first Bite spawns between 0.4 and 0.6 s after the send, at (0, 0.5, 0.8) in front of
        // the remote copy at the origin, and the next between 1.4 and 2.0 s.
        Engine.Run(0.4f);
        Assert.Equal(0, Count("Bite(Clone)"));
        Engine.Run(0.2f);
        Assert.Equal(1, Count("Bite(Clone)"));
        Assert.Equal(new Vector3(0, 0.5f, 0.8f), GameObject.Find("Bite(Clone)").transform.position);
        Engine.Run(0.8f);
        Assert.Equal(1, Count("Bite(Clone)"));
        Engine.Run(0.6f);
        Assert.Equal(2, Count("Bite(Clone)"));
        Assert.Equal(0, Count("Claw(Clone)"));
        // attack_animation_cur 1 on the owner selects Claw; with attack_time_2 of 4 on the remote
        // copy, Claw spawns between 0.2 and 0.3 s after this send.
        owner.controllerScript.attack_animation_cur = 1;
        remote.controllerScript.attack_time_2 = 4;
        Send(owner.controllerScript, CharacterState.Attack, 100, Vector3.zero, owner.OnPhotonSerializeView, remote.OnPhotonSerializeView);
        Engine.Run(0.2f);
        Assert.Equal(0, Count("Claw(Clone)"));
        Engine.Run(0.1f);
        Assert.Equal(1, Count("Claw(Clone)"));
    }

    [Fact]
    public void ThirdPersonNetwork2_syncs_state_hp_and_place_and_bleeds_below_the_local_hp()
    {
        HuntScene.World();
        var owner = Networked<ThirdPersonNetwork2>(true, typeof(ThirdPersonController2));
        var remote = Networked<ThirdPersonNetwork2>(false, typeof(ThirdPersonController2));
        Engine.Tick();
        // After start no Button Attack object exists, and the remote copy is tagged Target and put
        // on the Animal layer.
        Assert.True(GameObject.Find("Button Attack") == null);
        Assert.Equal(("Target", LayerMask.NameToLayer("Animal")), (remote.tag, remote.gameObject.layer));
        // Here the first received hp of 90 already bleeds once, being below the remote copy's own
        // hp; rising to 100 adds none, and dropping to 95 adds one.
        Send(owner.controllerScript, CharacterState.Running, 90, new Vector3(0, 0, 2), owner.OnPhotonSerializeView, remote.OnPhotonSerializeView);
        Engine.Run(1);
        Assert.Equal((CharacterState.Running, 90f), (remote.controllerScript._characterState, remote.controllerScript.hp));
        Assert.Equal(2f, remote.transform.position.z, 1);
        Assert.True(remote.animation.IsPlaying("run"));
        Assert.Equal(1, Count("Blood(Clone)"));
        Send(owner.controllerScript, CharacterState.Running, 100, new Vector3(0, 0, 2), owner.OnPhotonSerializeView, remote.OnPhotonSerializeView);
        Send(owner.controllerScript, CharacterState.Running, 95, new Vector3(0, 0, 2), owner.OnPhotonSerializeView, remote.OnPhotonSerializeView);
        Assert.Equal(2, Count("Blood(Clone)"));
    }
}
