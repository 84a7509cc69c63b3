/*
 * Drives the scene-flow, menu, HUD and damage scripts in a fresh scene, one test at a time. A
 * tagged main camera at (0, 3, -8) carries MoveScene, and several scripts load levels or send
 * messages through it. Recorder components capture those messages by name, while Drawn, Count and
 * Application.loadedLevelName expose what the scripts drew, spawned and loaded. Engine.Tick and
 * Engine.Run advance frames and seconds between the steps and the asserts.
 */
using UnityEngine;
using Xunit;

public class SceneFlowTests : SceneTest
{
    /// <summary>
    /// The tag lets scripts find this object as the main camera. The default rotation looks along
    /// +z, so the centre of the screen at (640, 360) aims straight ahead at height 3.
    /// </summary>
    static GameObject MainCamera()
    {
        var camera = new GameObject("Main Camera") { tag = "MainCamera" };
        camera.AddComponent<Camera>();
        camera.AddComponent<MoveScene>();
        camera.transform.position = new Vector3(0, 3, -8);
        return camera;
    }

    [Fact]
    public void MoveScene_fades_waits_spawns_the_loading_object_and_loads_only_once()
    {
        var camera = MainCamera();
        var loader = (MoveScene)camera.GetComponent(typeof(MoveScene));
        loader.loading_process = Engine.Prefab(new GameObject("Loading"));
        var fader = new GameObject("Fader") { tag = "FadeInOut" }.AddComponent<Recorder>();
        // The fade-out message reaches the FadeInOut object at once, but the level load and the
        // loading object wait about 2 s.
        camera.SendMessage("Move_Scene", "Level 2");
        Assert.Equal(new[] { "fadeOut" }, fader.got);
        Engine.Run(1.9f);
        Assert.Equal(("", 0), (Application.loadedLevelName, Count("Loading(Clone)")));
        Engine.Run(0.2f);
        Assert.Equal(("Level 2", 1), (Application.loadedLevelName, Count("Loading(Clone)")));
        // A second request after a level has loaded is ignored, so the level is still Level 2
        // three seconds later.
        camera.SendMessage("Move_Scene", "Level 3");
        Engine.Run(3);
        Assert.Equal("Level 2", Application.loadedLevelName);
    }

    [Fact]
    public void Cube_records_the_mission_when_the_player_leaves_and_moves_to_the_next_scene()
    {
        MainCamera();
        PlayerPrefs.SetInt("GAME_TYPE", 1);
        Add<Cube>("Cube").gameObject.AddComponent<BoxCollider>().isTrigger = true;
        var player = new GameObject("Player") { tag = "Player" };
        // The Body child's collider starts inside the cube's trigger at the origin. The first tick
        // records the entry, and moving to x 5 makes the player leave.
        var body = HuntScene.Child(player, "Body");
        body.AddComponent<SphereCollider>();
        Engine.Tick();
        player.transform.position = new Vector3(5, 0, 0);
        Engine.Run(2.1f);
        // Leaving with GAME_TYPE 1 is expected to save PLAY_MISSION 1, OPEN_MISSION 1 and MISSION
        // 0, then load the snow scene about 2 s later.
        Assert.Equal((1, 1, 0), (PlayerPrefs.GetInt("PLAY_MISSION"), PlayerPrefs.GetInt("OPEN_MISSION"), PlayerPrefs.GetInt("MISSION")));
        Assert.Equal("Life Of Black Tiger Scene Snow", Application.loadedLevelName);
    }

    [Fact]
    public void Loading_draws_a_frame_a_GUI_call_over_the_fade_texture()
    {
        var loading = Add<Loading>("Loading");
        loading.fadeOutTexture = new Texture2D(4, 4) { name = "fade" };
        loading.loading_Texture = new[] { new Texture2D(64, 32) { name = "f0" }, new Texture2D(64, 32) { name = "f1" } };
        string shown = "";
        for (int i = 0; i < 3; i++)
        {
            Engine.Tick();
            // Index 1 is the animation frame, because index 0 is always the fade texture drawn
            // first.
            shown += Drawn("DrawTexture")[1].texture.name;
        }
        Assert.Equal("f0f1f0", shown);
        Assert.Equal(new Rect(0, 0, 1280, 720), Drawn("DrawTexture")[0].rect);
        // The frame is centred on the 1280 x 720 screen: (1280 - 64) / 2 = 608 and (720 - 32) / 2
        // = 344.
        Assert.Equal(new Rect(608, 344, 64, 32), Drawn("DrawTexture")[1].rect);
        Assert.Equal(new Vector3(0.5f, 0.5f, 11), loading.transform.position);
    }

    [Theory]
    [InlineData(960, 640, 480, 320)]
    [InlineData(1280, 640, 1280, 640)]
    public void Resolution_drops_small_screens_to_480x320_and_opens_the_main_scene(int width, int height, int newWidth, int newHeight)
    {
        Screen.width = width; Screen.height = height;
        Add<Resolution>("Resolution");
        Engine.Tick();
        // A 960-wide screen is halved to 480 x 320, while a 1280-wide one keeps its size. Both
        // cases then load the main scene.
        Assert.Equal((newWidth, newHeight), (Screen.width, Screen.height));
        Assert.Equal("Life Of Leopard Main", Application.loadedLevelName);
    }

    [Theory]
    [InlineData(true, 960, -480)]
    [InlineData(false, 200, -100)]
    public void Drag_Texture_fits_the_texture_to_the_screen(bool fullWidth, float width, float x)
    {
        // On this 960 x 640 screen, the test expects the inset's y and height to double, from 40
        // to 80 and from 32 to 64.
        Screen.width = 960; Screen.height = 640;
        var texture = Add<GUITexture>("Bar");
        texture.pixelInset = new Rect(0, 40, 100, 32);
        texture.gameObject.AddComponent<Drag_Texture>().check_screen_width = fullWidth;
        Engine.Tick();
        // With check_screen_width, the width becomes the full 960 and x becomes -480. Without it,
        // 100 doubles to 200 and x becomes -100, so the bar stays centred on x = 0 either way.
        Assert.Equal(new Rect(x, 80, width, 64), texture.pixelInset);
    }

    static (Recorder camera, GameObject wolf) FinishScene()
    {
        // The Recorder on the camera catches Set_GameOver and Mission_Accomplished. The player
        // stays at the origin, the wolf starts at z 20, and the goal trigger sits at z 30.
        var camera = MainCamera().AddComponent<Recorder>();
        new GameObject("Player") { tag = "Player" };
        var wolf = new GameObject("Wolf") { tag = "OurWolf" };
        wolf.transform.position = new Vector3(0, 0, 20);
        wolf.AddComponent<SphereCollider>();
        Add<Finish>("Goal", 0, 0, 30).gameObject.AddComponent<BoxCollider>().isTrigger = true;
        // One tick lets the scripts start before a test moves the player or the wolf.
        Engine.Tick();
        return (camera, wolf);
    }

    [Fact]
    public void Finish_ends_the_mission_at_once_when_the_player_is_near()
    {
        var (camera, wolf) = FinishScene();
        GameObject.FindWithTag("Player").transform.position = new Vector3(0, 0, 25);
        // With the wolf in the goal and the player 5 units away, a single tick is enough to finish
        // the mission.
        wolf.transform.position = new Vector3(0, 0, 30);
        Engine.Tick();
        Assert.Equal(new[] { "Mission_Accomplished" }, camera.got);
    }

    [Fact]
    public void Finish_counts_down_and_fails_the_mission_or_ends_it_when_the_player_closes_in()
    {
        var (camera, wolf) = FinishScene();
        wolf.transform.position = new Vector3(0, 0, 30);
        // With the player 30 units away, nothing happens for 9.9 s, and Set_GameOver has been sent
        // by 10.9 s.
        Engine.Run(9.9f);
        Assert.Empty(camera.got);
        Engine.Run(1);
        Assert.Equal(new[] { "Set_GameOver" }, camera.got);

        // The scene is cleared and rebuilt so the second case starts its countdown from zero.
        Engine.Reset();
        (camera, wolf) = FinishScene();
        wolf.transform.position = new Vector3(0, 0, 30);
        Engine.Run(5);
        // Closing in after 5 s, before the time runs out, finishes the mission instead of failing
        // it.
        GameObject.FindWithTag("Player").transform.position = new Vector3(0, 0, 25);
        Engine.Run(6);
        Assert.Equal(new[] { "Mission_Accomplished" }, camera.got);
    }

    [Fact]
    public void Raycast_marks_the_collider_under_the_mouse_spawns_on_click_and_changes_the_selection()
    {
        MainCamera();
        Add<BoxCollider>("Wall", 0, 3, 0).size = new Vector3(10, 10, 1);
        var marker = new GameObject("Marker");
        var text = Add<GUIText>("Selected");
        var raycast = Add<Raycast>("Raycast");
        raycast.moveThis = marker;
        raycast.writeThis = text;
        raycast.createThis = new[] { Engine.Prefab(new GameObject("Rock")), Engine.Prefab(new GameObject("Tree")) };
        // The ray from the screen centre hits the wall's front face at z -0.5, because the wall is
        // centred at z 0 and is 1 deep.
        Input.mousePosition = new Vector3(640, 360, 0);
        Input.SetMouseButton(0, true);
        // Holding the button for 0.07 s spawns one copy of the first createThis prefab at the hit
        // point.
        Engine.Run(0.07f);
        Assert.Equal(new Vector3(0, 3, -0.5f), marker.transform.position);
        Assert.Equal(1, Count("Rock(Clone)"));
        Input.SetKey(KeyCode.Space, true);
        Engine.Run(0.2f);
        // The text shows the selection index after each key press: 1, then 0, then 1.
        Assert.Equal("1", text.text);
        Input.SetKey(KeyCode.UpArrow, true);
        Engine.Run(0.2f);
        Assert.Equal("0", text.text);
        Input.SetKey(KeyCode.DownArrow, true);
        Engine.Tick();
        Assert.Equal("1", text.text);
    }

    [Fact]
    public void SampleSceneGUI_spawns_the_clicked_effect_and_names_the_hovered_one()
    {
        var gui = Add<SampleSceneGUI>("GUI");
        gui.effect01 = Engine.Prefab(new GameObject("Blood_Explosion"));
        gui.effect02 = Engine.Prefab(new GameObject("Blood_FallDown"));
        // Input y counts up from the bottom of the screen, so 720 - 45 is 45 px from the top in
        // GUI terms.
        Click(15, 720 - 45);
        GameObject spawned = GameObject.Find("Blood_Explosion(Clone)");
        Assert.Equal(new Vector3(0, 1.1f, 0), spawned.transform.position);
        Input.mousePosition = new Vector3(45, 720 - 45, 0);
        Engine.Tick();
        // Hovering at x 45 without clicking puts the effect's name in the second label and spawns
        // nothing.
        Assert.Equal("Blood_FallDown", Drawn("Label")[1].text);
        Assert.Equal(0, Count("Blood_FallDown(Clone)"));
    }

    [Fact]
    public void Scene_Open_Hunt_Animals_chooses_saves_and_shows_the_animal_and_moves_scenes()
    {
        var camera = MainCamera().AddComponent<Recorder>();
        PlayerPrefs.SetInt("OPEN_HUNT_ANIMAL_CUR", 2);
        var menu = Add<Scene_Open_Hunt_Animals>("Menu");
        menu.gameObject.AddComponent<MoveScene>();
        menu.animals = new[] { new GameObject("Rabbit").transform, new GameObject("Boar").transform, new GameObject("Stag").transform };
        Engine.Tick();
        menu.Button_Right();
        menu.Button_Left();
        menu.Button_Left();
        // Start shows the saved index 2 (Stag). Right wraps to index 0 (Rabbit), and each Left
        // steps back, to Stag and then to Boar.
        Assert.Equal(new[] { "SetTarget Stag", "SetTarget Rabbit", "SetTarget Stag", "SetTarget Boar" }, camera.got);
        // The chosen index 1 is saved to both keys.
        Assert.Equal((1, 1), (PlayerPrefs.GetInt("OPEN_HUNT_ANIMAL_CUR"), PlayerPrefs.GetInt("OPEN_HUNT_ANIMALS")));
        menu.Button_Next();
        // The menu's own MoveScene loads the animals scene about 2 s after Button_Next.
        Engine.Run(2.1f);
        Assert.Equal("Scene Animals", Application.loadedLevelName);
    }

    [Fact]
    public void A_click_toggles_the_camera_animation_and_the_background()
    {
        var camera = MainCamera();
        var cameraAnimation = camera.AddComponent<Animation>();
        cameraAnimation.AddClip(HuntScene.Clip("fly", 5, WrapMode.Loop), "fly");
        cameraAnimation.Play();
        var background = new GameObject("BG");
        var star = HuntScene.Child(background, "Star");
        // The button sits at (0, 3, 0), straight ahead of the camera, so a click at the screen
        // centre hits it.
        var button = Add<BoxCollider>("Button", 0, 3, 0);
        var stop = button.gameObject.AddComponent<StopCAM>();
        stop.camAnim = cameraAnimation;
        button.gameObject.AddComponent<VisibleBG>().BG = background;
        // Each click flips both the camera animation and the background child, so two clicks bring
        // back the first state.
        Click(640, 360);
        Assert.False(cameraAnimation.isPlaying);
        Assert.False(star.activeSelf);
        Click(640, 360);
        Assert.True(cameraAnimation.isPlaying);
        Assert.True(star.activeSelf);
    }

    [Fact]
    public void PointShop_starts_the_chosen_purchase_and_credits_points_only_when_paid()
    {
        var camera = MainCamera();
        var shop = camera.AddComponent<PointShop>();
        var pack = Add<Select_Buy_Point>("Pack 1");
        pack.buy_number = 1;
        PlayerPrefs.SetInt("GAIN_KILL_POINT", 3000);
        Engine.Tick();
        pack.Check_Selected_Buy_Point();
        Engine.Tick();
        // Until the purchase is paid, the points stay at 3000 and the log records the unpaid
        // purchase.
        Assert.Contains("Unibill: purchase of point_pack_1 is not paid", Engine.log);
        Assert.Equal(3000, PlayerPrefs.GetInt("GAIN_KILL_POINT"));
        Unibiller.MarkPaid("point_pack_1");
        // Marking the purchase as paid adds 12000 points, taking the total from 3000 to 15000.
        Assert.Equal(15000, PlayerPrefs.GetInt("GAIN_KILL_POINT"));
        shop.Button_Back();
        Engine.Run(2.1f);
        Assert.Equal("GroupFight_Scene_Main", Application.loadedLevelName);
    }

    /// <summary>
    /// Puts a Characters_Status with its own HUD at depth z, in front of the camera and a player at
    /// the origin.
    /// </summary>
    static (CharacterHUD hud, Characters_Status status) Hud(float z)
    {
        MainCamera();
        new GameObject("Player") { tag = "Player" };
        var status = Add<Characters_Status>("Bear", 0, 0, z);
        var hud = status.gameObject.AddComponent<CharacterHUD>();
        hud.character6 = status;
        return (hud, status);
    }

    [Fact]
    public void CharacterHUD_draws_a_bar_of_40_px_at_full_health_above_a_near_character()
    {
        HuntScene.World();
        HuntScene.Player(Vector3.zero);
        Weak_Animal_AI prey = HuntScene.Prey(new Vector3(0, 0, 5));
        Engine.Tick();
        Assert.Equal(40f, Drawn("DrawTexture")[0].rect.width);
        prey.SendMessage("Damage", 3);
        Engine.Tick();
        Rect bar = Drawn("DrawTexture")[0].rect;
        Vector3 point = Camera.main.WorldToScreenPoint(prey.transform.position);
        // The bar's y is 720 minus the screen y plus 20, because GUI coordinates grow downward.
        // Its left edge is 21 px left of the character's screen point.
        Assert.Equal(new Rect(point.x - 21, 720 - point.y + 20, 20, 5), bar);
    }

    [Fact]
    public void CharacterHUD_hides_the_bar_behind_the_camera_far_from_the_player_or_when_switched_off()
    {
        // At z -20 the character is behind the camera at -8, so no bar is drawn.
        var (hud, status) = Hud(-20);
        Engine.Tick();
        Assert.Empty(Drawn("DrawTexture"));
        // At z 11 the character is in front of the camera, but without AlwayShow the bar is still
        // hidden.
        status.transform.position = new Vector3(0, 0, 11);
        Engine.Tick();
        Assert.Empty(Drawn("DrawTexture"));
        hud.AlwayShow = true;
        status.hp = 25;
        Engine.Tick();
        // A width of 10 at hp 25 matches the 40 px full bar scaled by hp out of 100. The damage
        // test below also starts at 100.
        Assert.Equal(10f, Drawn("DrawTexture")[0].rect.width);
        hud.SendMessage("CharacterHUD_SetOnOff", false);
        Engine.Tick();
        Assert.Empty(Drawn("DrawTexture"));
    }

    [Fact]
    public void CharacterHUD_OnOff_switches_every_HUD_and_its_own_RadarArrows()
    {
        var (hud, _) = Hud(5);
        var other = Add<CharacterHUD>("Other");
        var switcher = Add<CharacterHUD_OnOff>("HUD Switch");
        var radar = switcher.gameObject.AddComponent<RadarArrows>();
        Engine.Tick();
        // One message to the switcher turns off every HUD, including one with no character, along
        // with its own RadarArrows.
        switcher.SendMessage("CharacterHUD_SetOnOff", false);
        Engine.Tick();
        Assert.Equal((false, false, false), (hud.onOff_Flag, other.onOff_Flag, radar.enabled));
        Assert.Empty(Drawn("DrawTexture"));
        switcher.SendMessage("CharacterHUD_SetOnOff", true);
        // Switching back on takes effect at once, before any tick.
        Assert.Equal((true, true, true), (hud.onOff_Flag, other.onOff_Flag, radar.enabled));
    }

    [Fact]
    public void Characters_Status_bleeds_clamps_at_zero_and_ends_the_game()
    {
        var camera = MainCamera().AddComponent<Recorder>();
        var status = Add<Characters_Status>("Bear");
        status.BloodEffect = HuntScene.Effect("Blood");
        status.SendMessage("Damage", 30f);
        // Each hit spawns one blood effect. At hp 70, no game-over message is sent.
        Assert.Equal((70f, 1), (status.hp, Count("Blood(Clone)")));
        Assert.Empty(camera.got);
        status.SendMessage("Damage", 100f);
        // Damage beyond the remaining hp clamps hp at 0 and sends Set_GameOver to the camera.
        Assert.Equal(0f, status.hp);
        Assert.Equal(new[] { "Set_GameOver" }, camera.got);
    }

    [Fact]
    public void Eagle_dies_once_from_any_damage()
    {
        var info = new GameObject("Info").AddComponent<Recorder>();
        var player = new GameObject("Player") { tag = "Player" }.AddComponent<Recorder>();
        var eagle = Add<Eagle>("Eagle", 2, 5, 0);
        eagle.type = 4;
        eagle.ragdoll = Engine.Prefab(new GameObject("Eagle Ragdoll"));
        Engine.Tick();
        eagle.SendMessage("Damage", 1);
        // A second hit in the same frame is expected to add no second ragdoll, report or message.
        eagle.SendMessage("Damage", 1);
        Engine.Tick();
        Assert.True(eagle == null);
        Assert.Equal(new[] { "Hunt 4" }, info.got);
        Assert.Equal(new[] { "_TriggerExit" }, player.got);
        Assert.Equal(1, Count("Eagle Ragdoll(Clone)"));
        // The ragdoll takes the eagle's position, and the Info object is told its type 4.
        Assert.Equal(new Vector3(2, 5, 0), GameObject.Find("Eagle Ragdoll(Clone)").transform.position);
    }
}
