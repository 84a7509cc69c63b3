// Plays the engine's part for the start: builds the hunting scene in code from the real
// scripts, as the scene file would hold it. The art is missing, so clips, sounds and textures
// are blank placeholders.
using UnityEngine;

public static class HuntScene
{
    public static GameObject Child(GameObject parent, string name)
    {
        var child = new GameObject(name);
        child.transform.parent = parent.transform;
        child.transform.localPosition = Vector3.zero;
        return child;
    }

    public static AnimationClip Clip(string name, float length, WrapMode wrapMode) =>
        new AnimationClip { name = name, length = length, wrapMode = wrapMode };

    /// <summary>An effect prefab that removes itself after a while.</summary>
    public static GameObject Effect(string name)
    {
        var effect = Engine.Prefab(new GameObject(name));
        effect.AddComponent<destroyThisTimed>().destroyTime = 1;
        return effect;
    }

    /// <summary>The main camera (named Camera, with MoveScene), the joystick and the attack button.</summary>
    public static void World()
    {
        var camera = new GameObject("Camera") { tag = "MainCamera" };
        camera.AddComponent<Camera>();
        camera.AddComponent<MoveScene>();
        camera.transform.position = new Vector3(0, 3, -8);
        new GameObject("Joystick") { tag = "NGUI_JOYSTICK" }.AddComponent<UIJoystick>();
        new GameObject("Button Attack");
    }

    /// <summary>The player: an owned wolf with sounds, clips, a controller, a bite reach and a mouth hinge.</summary>
    public static ThirdPersonController Player(Vector3 at, bool mine = true, System.Type controller = null)
    {
        var wolf = new GameObject("Wolf") { tag = "Player" };
        wolf.transform.position = at;
        wolf.AddComponent<PhotonView>().isMine = mine;
        var sound = wolf.AddComponent<PlayerSound>();
        sound.audio_clip = new AudioClip[8];
        for (int i = 0; i < 8; i++) sound.audio_clip[i] = new AudioClip { name = "wolf_sound_" + i, length = 0.5f };
        var animation = wolf.AddComponent<Animation>();
        wolf.AddComponent<CharacterController>();
        var reach = wolf.AddComponent<SphereCollider>();
        reach.isTrigger = true;
        reach.radius = 1.5f;
        var player = (ThirdPersonController)wolf.AddComponent(controller ?? typeof(ThirdPersonController));
        player.idleAnimation = Clip("idle", 2, WrapMode.Loop);
        player.walkAnimation = Clip("walk", 1, WrapMode.Loop);
        player.runAnimation = Clip("run", 1, WrapMode.Loop);
        player.jumpPoseAnimation = Clip("jump", 1, WrapMode.Once);
        player.deathAnimation = Clip("death", 1.5f, WrapMode.Once);
        player.attackAnimation = Clip("attack", 1, WrapMode.Once);
        player.attackAnimation_2 = Clip("attack_2", 1, WrapMode.Once);
        player.eatAnimation = Clip("eat", 1, WrapMode.Loop);
        player.howlAnimation = Clip("howl", 2, WrapMode.Once);
        foreach (AnimationClip clip in new[] { player.idleAnimation, player.walkAnimation, player.runAnimation, player.jumpPoseAnimation,
            player.deathAnimation, player.attackAnimation, player.attackAnimation_2, player.eatAnimation, player.howlAnimation })
            animation.AddClip(clip, clip.name);
        player.BloodEffect = Effect("Blood");
        player.BloodEffect2 = Child(wolf, "Eat Blood");
        player.BloodEffect2.SetActive(false);
        player.attackEffect = Effect("Bite");
        player.attackEffect2 = Effect("Claw");
        var mouth = Child(wolf, "Mouth");
        mouth.tag = "Mouse";
        mouth.transform.localPosition = new Vector3(0, 0.5f, 0.8f);
        mouth.AddComponent<HingeJoint>();
        player.attack_position = mouth.transform;
        return player;
    }

    /// <summary>The prey: a rabbit with its skin, a health bar and a ragdoll to die into.</summary>
    public static Weak_Animal_AI Prey(Vector3 at)
    {
        var rabbit = new GameObject("Rabbit_Brown") { layer = LayerMask.NameToLayer("Animal") };
        rabbit.transform.position = at;
        var prey = rabbit.AddComponent<Weak_Animal_AI>();
        prey.health = prey.HPmax = 6;
        prey.runSpeed = 0.5f;
        prey.BloodEffect = Effect("Blood");
        prey.ragdoll = Ragdoll("Rabbit Ragdoll");
        var body = Child(rabbit, "Body");
        body.AddComponent<SkinnedMeshRenderer>();
        body.AddComponent<m>();
        var hud = rabbit.AddComponent<CharacterHUD>();
        hud.character = prey;
        hud.Bar_hp = new Texture2D(40, 5) { name = "Bar_hp" };
        return prey;
    }

    /// <summary>A ragdoll prefab that can be eaten, with a dissolving body and a catch point.</summary>
    public static GameObject Ragdoll(string name)
    {
        var ragdoll = Engine.Prefab(new GameObject(name) { layer = LayerMask.NameToLayer("Ragdoll") });
        ragdoll.AddComponent<BoxCollider>();
        ragdoll.AddComponent<Rigidbody>();
        var body = Child(ragdoll, "Body");
        body.AddComponent<SkinnedMeshRenderer>();
        body.AddComponent<m>();
        ragdoll.AddComponent<Ragdoll_Humans>().dissolve = new[] { body.AddComponent<_ExtraShaders_Dissolve>() };
        ragdoll.AddComponent<Ragdoll_AddForce>();
        var neck = Child(ragdoll, "Neck");
        neck.AddComponent<CatchPoint>();
        neck.AddComponent<Rigidbody>();
        return ragdoll;
    }
}
