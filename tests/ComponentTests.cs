/*
 * Checks the small per-frame components one at a time: rotators, movers, scale and destroy timers,
 * the frame-rate display, the particle spawner, the dissolve shader, the texture changer, the
 * simple character mover, the sound player and the ping logger. Each test adds a component with
 * Add or AddComponent, sets its public fields, advances the simulated clock with Engine.Run or
 * Engine.Tick, and compares transforms, counts of clones, log lines or audio state with numbers
 * worked out from those fields.
 */
using System;
using System.Linq;
using System.Threading;
using UnityEngine;
using Xunit;

public class ComponentTests : SceneTest
{
    [Fact]
    public void Rotators_turn_at_their_rate_a_second()
    {
        var circle1 = Add<CircleRotate1>("Circle1");
        var circle2 = Add<CircleRotate2>("Circle2");
        var spinner = Add<rotateThis>("Spinner");
        Engine.Run(0.5f);
        // In half a second Circle1 reaches 7.5 degrees, so it turns 15 a second; Circle2 reaches
        // 1, so 2 a second; the spinner reaches 45 about x, so 90 a second.
        Assert.Equal(7.5f, circle1.transform.eulerAngles.y, 1);
        Assert.Equal(1f, circle2.transform.eulerAngles.y, 1);
        Assert.Equal(45f, spinner.transform.eulerAngles.x, 1);
    }

    [Fact]
    public void MoveThis_moves_at_a_constant_local_speed()
    {
        var mover = Add<moveThis>("Mover");
        mover.translationSpeedZ = 2;
        mover.transform.rotation = Quaternion.Euler(0, 90, 0);
        Engine.Run(1);
        // Turned 90 degrees about y, local forward is world +x, so a local z speed of 2 carries
        // the object to x = 2 after one second.
        Assert.Equal(2f, mover.transform.position.x, 2);
        Assert.Equal(1f, mover.transform.position.y, 2);
    }

    [Fact]
    public void MoveThisAdvanced_adds_force_and_world_gravity()
    {
        var spark = Add<moveThisAdvanced>("Spark");
        spark.transform.rotation = Quaternion.Euler(0, 0, 90);
        spark.translationSpeedY = 0;
        spark.forceX = 2;
        Engine.Run(1);
        // Local x is world y here; gravity pulls along world y whatever the rotation.
        Assert.Equal(1.033f - 5 * 1.033f, spark.transform.position.y, 2);
        Assert.Equal(0f, spark.transform.position.x, 2);
    }

    [Fact]
    public void MoveThisAdvanced_spreads_damps_and_drops_speeds_below_the_threshold()
    {
        var spread = Add<moveThisAdvanced>("Spread");
        spread.forceXRnd = 4;
        var damped = Add<moveThisAdvanced>("Damped");
        damped.translationSpeedY = 1;
        damped.dampening = 0.5f;
        damped.gravity = 0;
        var still = Add<moveThisAdvanced>("Still");
        still.translationSpeedY = 0.0005f;
        still.gravity = 0;
        Engine.Run(1);
        // forceXRnd of 4 must leave forceX within a band four wide, from -2 to 2.
        Assert.InRange(spread.forceX, -2f, 2f);
        // Dampening of 0.5 slows the upward speed of 1, so after one second the object sits
        // between 0.05 and 0.9 rather than at 1.
        Assert.InRange(damped.transform.position.y, 0.05f, 0.9f);
        // A speed of 0.0005 falls below the threshold, so it is dropped and the object stays
        // exactly at 0.
        Assert.Equal(0f, still.transform.position.y);
    }

    [Fact]
    public void ScaleThisTimed_waits_grows_holds_and_shrinks()
    {
        var pulse = Add<scaleThisTimed>("Pulse");
        pulse.scale = 2; pulse.delayBeforeBegin = 1; pulse.scaleUpTime = 1; pulse.remainScaled = 1; pulse.scaleDownTime = 1;
        // Samples fall at 0.5, 1.5, 2.5, 3.5 and 4.5 s, one in each phase: waiting, growing, held
        // at scale 2, shrinking and finished at 0; precision 0 compares rounded whole numbers, so
        // the samples in the growing and shrinking phases need only round to 1.
        Engine.Run(0.5f);
        foreach (float size in new float[] { 1, 1, 2, 1, 0 })
        {
            Assert.Equal(size, pulse.transform.localScale.x, 0);
            Engine.Run(1);
        }
    }

    [Fact]
    public void Timers_activate_and_remove_objects()
    {
        var hidden = new GameObject("Hidden");
        hidden.SetActive(false);
        Add<activateWithDelay>("Activator").activateThis = hidden;
        var dead = new GameObject("Dead").AddComponent<DeadTime>();
        dead.deadTime = 1;
        var timed = Add<destroyThisTimed>("Timed");
        timed.destroyTime = 3;
        // At 1.9 s the DeadTime object, given 1 second, is already gone, but the activator, given
        // no delay by the test, has not fired; by 2.1 s it has, and the 3-second timer removes its
        // object between 2.1 and 3.1 s.
        Engine.Run(1.9f);
        Assert.False(hidden.activeSelf);
        Assert.True(dead == null);
        Engine.Run(0.2f);
        Assert.True(hidden.activeSelf);
        Assert.True(timed != null);
        Engine.Run(1);
        Assert.True(timed == null);
    }

    [Fact]
    public void FPS_shows_the_frame_rate_every_interval()
    {
        var counter = new GameObject("FPS");
        var text = counter.AddComponent<GUIText>();
        counter.AddComponent<FPS>();
        // No text is shown before the first update, due between 0.4 and 0.6 s; the default step
        // reads 30.00, and a 1/60 step passed as Run's second argument reads 60.00.
        Engine.Run(0.4f);
        Assert.Equal("", text.text);
        Engine.Run(0.2f);
        Assert.Equal("30.00 FPS", text.text);
        Engine.Run(1, 1f / 60f);
        Assert.Equal("60.00 FPS", text.text);
    }

    [Fact]
    public void FPS_without_a_GUIText_switches_itself_off()
    {
        // Without a GUIText the component logs its message and disables itself on the first tick.
        var fps = Add<FPS>("FPS");
        Engine.Tick();
        Assert.False(fps.enabled);
        Assert.Contains("FramesPerSecond needs a GUIText component!", Engine.log);
    }

    [Fact]
    public void LoadParticle_waits_two_seconds_then_spawns_every_1_3_seconds()
    {
        var emitter = Add<LoadParticle>("Emitter");
        emitter.particle = Engine.Prefab(new GameObject("Particle"));
        // None by 2.0 s, one by 2.1 s, still one at 3.3 s and two by 3.4 s: the first spawn comes
        // just after 2 seconds and the next 1.3 seconds later.
        Engine.Run(2);
        Assert.Equal(0, Count("Particle(Clone)"));
        Engine.Run(0.1f);
        Assert.Equal(1, Count("Particle(Clone)"));
        Engine.Run(1.2f);
        Assert.Equal(1, Count("Particle(Clone)"));
        Engine.Run(0.1f);
        Assert.Equal(2, Count("Particle(Clone)"));
    }

    [Fact]
    public void Dissolve_grows_with_time_on_its_own_material_and_resets()
    {
        var body = new GameObject("Body");
        var renderer = body.AddComponent<MeshRenderer>();
        // Renderer.material returns a per-renderer copy, so keeping this shared material apart
        // lets the test check that _SliceAmount is written only on that copy.
        renderer.sharedMaterial = new Material((Material)null) { name = "Fur" };
        var dissolve = body.AddComponent<_ExtraShaders_Dissolve>();
        Engine.Run(1);
        // One second moves m_fTime to 0.3, so it grows 0.3 a second and the copy follows; Reset
        // puts it back to 0.
        Assert.Equal(0.3f, dissolve.m_fTime, 2);
        Assert.Equal(0.3f, renderer.material.GetFloat("_SliceAmount"), 2);
        Assert.Equal(0f, renderer.sharedMaterial.GetFloat("_SliceAmount"));
        dissolve.Reset();
        Assert.Equal(0f, renderer.material.GetFloat("_SliceAmount"));
    }

    [Fact]
    public void M_changes_the_texture_by_name_and_by_selected_character()
    {
        // The texture chosen at start depends on the loaded level and the saved
        // SELECT_PLAYER_CHARACTER; with this level and 7 it must be male_f_t3.
        Application.LoadLevel("GroupFight_Scene_Character_Info");
        PlayerPrefs.SetInt("SELECT_PLAYER_CHARACTER", 7);
        var skin = new GameObject("Skin");
        skin.AddComponent<SkinnedMeshRenderer>();
        var changer = skin.AddComponent<m>();
        Engine.Tick();
        Assert.Equal("male_f_t3", skin.GetComponent<SkinnedMeshRenderer>().material.mainTexture.name);
        changer.ChangeTexture("Rabbit_1");
        Assert.Equal("Rabbit_1", skin.GetComponent<SkinnedMeshRenderer>().material.mainTexture.name);
    }

    [Fact]
    public void SimpleMove_moves_with_the_axes_rises_while_jump_is_held_and_falls_back_to_the_ground()
    {
        var walker = Add<SimpleMove>("Walker");
        walker.gameObject.AddComponent<CharacterController>();
        walker.transform.rotation = Quaternion.Euler(0, 90, 0);
        // A vertical axis of 1 with the walker facing +x moves it 6 units along x in one second.
        Input.SetAxis("Vertical", 1);
        Engine.Run(1);
        Assert.Equal(6f, walker.transform.position.x, 1);
        // Holding Jump for half a second lifts it to 4; after release it still climbs to between 5
        // and 5.3, then within a second falls back to exactly 0.
        Input.SetButton("Jump", true);
        Engine.Run(0.5f);
        Assert.Equal(4f, walker.transform.position.y, 1);
        Input.SetButton("Jump", false);
        Engine.Run(0.2f);
        Assert.InRange(walker.transform.position.y, 5f, 5.3f);
        Engine.Run(1);
        Assert.Equal(0f, walker.transform.position.y);
    }

    [Fact]
    public void PlayerSound_plays_restarts_and_stops_clips_by_index()
    {
        var sound = Add<PlayerSound>("Voice");
        sound.audio_clip = new[] { new AudioClip { name = "a" }, new AudioClip { name = "b", length = 0.5f } };
        sound.audio_pitch = 1.5f; sound.audio_volume = 0.4f;
        // Clip 1 must play with the stored pitch 1.5 and volume 0.4, and with panLevel 1, the same
        // value as the third argument.
        sound.SetAudioPlay2(1, false, 1);
        AudioSource audio = sound.audio;
        Assert.True(audio.isPlaying);
        Assert.Equal(("b", 1.5f, 0.4f, 1f), (audio.clip.name, audio.pitch, audio.volume, audio.panLevel));
        // At pitch 1.5 the 0.5-second clip ends after about 0.33 s, so it has stopped by 0.4 s.
        Engine.Run(0.4f);
        Assert.False(audio.isPlaying);
        // With flags true, true the clip loops; true, false stops it; index 0 with false, false
        // switches the clip to a.
        sound.Check_AudioPlay(1, true, true);
        Assert.True(audio.isPlaying && audio.loop);
        sound.Check_AudioPlay(1, true, false);
        Assert.False(audio.isPlaying);
        sound.Check_AudioPlay(0, false, false);
        Assert.Equal("a", audio.clip.name);
    }

    [Fact]
    public void PlayerSound_ignores_an_index_past_its_clips_but_resets_the_settings()
    {
        var sound = Add<PlayerSound>("Voice");
        sound.audio_clip = new[] { new AudioClip { name = "a" } };
        sound.SetAudioPlay2(0, false, 1);
        sound.audio.Stop();
        // Index 3 is past the single clip: SetAudioPlay plays nothing but still sets volume 1 and
        // panLevel 0, while SetAudioPlay2 with the same index throws.
        sound.SetAudioPlay(3, false);
        Assert.False(sound.audio.isPlaying);
        Assert.Equal((1f, 0f), (sound.audio.volume, sound.audio.panLevel));
        Assert.ThrowsAny<IndexOutOfRangeException>(() => sound.SetAudioPlay2(3, false, 0));
    }

    [Fact]
    public void PingTest_pings_the_address_it_is_set_to_and_logs_the_time()
    {
        Add<PingTest>("Ping").googIP = "127.0.0.1";
        // Ticks up to 100 times with 30 ms pauses, about three seconds at most, until a log line
        // parses as an integer, the ping time in milliseconds.
        for (int i = 0; i < 100 && !Engine.log.Any(line => int.TryParse(line, out _)); i++)
        {
            Engine.Tick();
            Thread.Sleep(30);
        }
        // Lines that do not parse count as -2, so Max picks the logged time, which must lie
        // between 0 and 2000.
        Assert.InRange(Engine.log.Select(line => int.TryParse(line, out int ms) ? ms : -2).Max(), 0, 2000);
    }
}
