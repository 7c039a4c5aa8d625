/*
 * Lays out each scene in code: Register maps four scene names to builders that Engine runs on
 * load, and each builder creates objects with Obj, adds components with Add and fills their fields
 * as a saved scene would. Shared shapes come from helpers: Label and Button for interface pieces,
 * Controls for a machine's on-screen controls placed by Layout, Areas for material targets, Slots
 * for rows of positions, and Prefab for templates handed to Engine.MakePrefab. Menu holds the
 * contract map, objectives, shop and energy; Level builds the work site, the five machine prefabs
 * and the HUD, and its two variants differ only in whether crane box slots exist. PushUrl must be
 * set before Menu runs.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Audio;
using UnityStandardAssets.Cameras;

/// <summary>
/// Builds the game's scenes in code, as the engine's editor would have laid them out: Splash, Menu, Level1 and
/// Level2, with their prefabs. Sprites, textures and clips are blank placeholders that carry a name only.
/// </summary>
public static class Scenes
{
    // Where the map's push request posts; the start points it at the push stand-in on this machine.
    public static string PushUrl;

    public static void Register()
    {
        Engine.AddScene("Splash", Splash);
        Engine.AddScene("Menu", Menu);
        // Both levels share one builder; only Level2 gets crane box slots.
        Engine.AddScene("Level1", () => Level(false));
        Engine.AddScene("Level2", () => Level(true));
    }

    static void Splash()
    {
        var splash = Add<SplashController>(Obj("Splash"));
        splash.CompanySplash = Add<UI2DSprite>(Obj("Logo", splash.transform)).gameObject;
        splash.TimeToWait = 3;
        splash.Analytics = Add<GoogleAnalyticsV3>(Obj("Analytics"));
    }

    static void Menu()
    {
        var root = Obj("UI Root").transform;
        var camera = Obj("Main Camera");
        Add<Camera>(camera);
        var ramp = Add<ColorCorrectionEffect>(camera);
        ramp.shader = new Shader { name = "ColorRamp" };
        ramp.textureRamp = new Texture2D { name = "ramp" };
        Add<MouseLook>(camera);
        Add<InventoryController>(Obj("Inventory"));
        Add<UserLevelController>(Obj("UserLevel"));
        Add<IosSerializeHack>(Obj("IosSerializeHack"));
        // Screen later reads MusicVol and SFXVol from this mixer for its volume line.
        Add<AudioManagerController>(Obj("AudioManager")).MasterMixer = new AudioMixer { name = "Master" };
        var music = Obj("Music");
        Add<AudioSource>(music);
        // Two music clips, 30 and 40 seconds long.
        Add<AMSceneMusic>(music).MusicClips = new[] { Clip("theme-1", 30), Clip("theme-2", 40) };
        Add<AMToogleMusic>(Obj("MusicToggle", root));
        Add<AMToogleSound>(Obj("SoundToggle", root));
        var loading = Add<LoadingScreen>(Obj("Loading", root));
        loading.Image = Inactive(Label("LoadingImage", loading.transform, "Loading...").gameObject);
        var title = Label("Title", root, "Contracts").gameObject;

        var map = Add<MapController>(Obj("Map", root));
        map.SpawnPoints = new GameObject[5];
        for (int i = 0; i < 5; i++)
        {
            // Five spawn points along x at -400, -200, 0, 200 and 400, with y alternating 0 and
            // 100, so Spawn1 sits at (-200, 100, 0).
            map.SpawnPoints[i] = Obj("Spawn" + i, root, -400 + 200 * i, 100 * (i % 2));
        }
        map.MissionParent = Obj("Missions", root);
        map.MissionPrefab = MissionPrefab();
        map.ContractWonPanel = ContractCompletedPrefab();
        // The arguments run scene, minutes, coins, cash, XP, then steps: the second contract is
        // Level1, 5 minutes, 2 coins, 1500 cash and 600 XP, with one LOADER step of amount 3.
        map.FirstMissions = new[]
        {
            Contract("Level2", 0, 1, 1000, 500, Job(MissionType.STEAMROLLER, 3)),
            Contract("Level1", 5, 2, 1500, 600, Job(MissionType.LOADER, 3)),
            Contract("Level1", 10, 3, 2000, 700, Job(MissionType.MIXER, 800)),
            Contract("Level1", 15, 5, 2500, 800, Job(MissionType.EXCAVATOR, 200)),
            Contract("Level2", 20, 8, 3000, 900, Job(MissionType.CRANE, 2))
        };
        // Each starter gets its own number, as the map finds a won contract by it.
        for (int i = 0; i < map.FirstMissions.Length; i++)
        {
            map.FirstMissions[i].LevelNumber = i;
        }
        var push = Add<SendPushRequest>(Obj("Push", root));
        // The component is built switched off and reached through map.PushRequest.
        push.enabled = false;
        push.AppId = "construction-game";
        // PushUrl is read only here, while the menu is built, so a later change reaches only menus
        // built afterwards.
        push.Url = PushUrl;
        map.PushRequest = push;

        var objectives = Add<ObjectivePanel>(Obj("Objectives", root));
        var panel = Inactive(Obj("ObjectivesPanel", objectives.transform));
        objectives.Container = panel;
        objectives.ToHide = new[] { title };
        objectives.Grid = Add<UIGrid>(Obj("Steps", panel.transform));
        objectives.StepPrefab = StepPrefab();
        objectives.CoinAmount = Label("CoinReward", panel.transform);
        objectives.CashAmount = Label("CashReward", panel.transform);
        // The same sprite order as the level's InGameObjective.Icons.
        objectives.Images = Sprites("loader", "mixer", "steamroller", "excavator", "crane");
        objectives.Completed = Sprites("open", "done");
        objectives.PlayButton = new[] { Button("Play", panel.transform, objectives, "StartMission").GetComponent<UIButton>() };
        objectives.RequiredLabel = Inactive(Label("Required", panel.transform, "You need every vehicle of this contract").gameObject);

        var shop = Obj("Shop", root).transform;
        // One "Not enough money" label serves all five shop items; it starts at alpha 0 with its
        // tween off, so Screen's Hidden check keeps it out of the listing until its alpha rises.
        var notEnough = Add<TweenAlpha>(Label("NotEnough", shop, "Not enough money").gameObject);
        notEnough.from = 0;
        notEnough.value = 0;
        notEnough.duration = 0.5f;
        notEnough.enabled = false;
        // Each call makes a label such as "Buy LOADER for 1000 CASH"; the debug crane is priced 0
        // and reads "Get CRANE free".
        Buy("BuyLoader", shop, notEnough, MissionType.LOADER, BuyItem.Currency.CASH, 1000, false);
        Buy("BuyMixer", shop, notEnough, MissionType.MIXER, BuyItem.Currency.CASH, 2000, false);
        Buy("BuyExcavator", shop, notEnough, MissionType.EXCAVATOR, BuyItem.Currency.COINS, 20, false);
        Buy("BuyCrane", shop, notEnough, MissionType.CRANE, BuyItem.Currency.CASH, 3000, false);
        Buy("DebugCrane", shop, notEnough, MissionType.CRANE, BuyItem.Currency.CASH, 0, true);

        var energy = Add<EnergySystemController>(Obj("Energy", root));
        var bar = Add<EnergyBar>(Obj("EnergyBar", energy.transform));
        bar.Label = Add<UILabel>(bar.gameObject);
        energy.Bars = new[] { bar };
        Add<DecreaseEnergyOnClick>(Obj("UseEnergy", energy.transform));
        var store = Add<UrlButtonStoreDependant>(Obj("RateUs", root));
        store.AndroidURL = "https://example.com/store/android/construction-game";
        store.IosURL = "https://example.com/store/ios/construction-game";
    }

    /// <summary>
    /// The mission button carries a timer with its own label; the speed-up panel is built as a
    /// separate root, made a prefab and stored on the button, with three buttons calling the
    /// panel's coin, video and invite methods.
    /// </summary>
    static GameObject MissionPrefab()
    {
        var mission = Obj("Mission");
        var button = Add<MissionButton>(mission);
        button.Timer = Add<Timer>(Obj("Timer", mission.transform));
        button.Timer.Label = Add<UILabel>(button.Timer.gameObject);
        var speedUp = Add<SpeedUpPanel>(Obj("SpeedUp"));
        Add<FacebookLogin>(speedUp.gameObject);
        speedUp.Timer = Add<Timer>(Obj("SpeedUpTimer", speedUp.transform));
        speedUp.Timer.Label = Add<UILabel>(speedUp.Timer.gameObject);
        speedUp.CoinLabel = Label("Price", speedUp.transform);
        Button("PayCoins", speedUp.transform, speedUp, "BuyWithCoins");
        Button("WatchVideo", speedUp.transform, speedUp, "SeeVideoAd");
        Button("Invite", speedUp.transform, speedUp, "InviteFriends");
        button.SpeedUpPanel = Prefab(speedUp.gameObject);
        return Prefab(mission);
    }

    static GameObject ContractCompletedPrefab()
    {
        // A panel with three labels for paid cash, coins and XP, kept as a prefab for the map's
        // ContractWonPanel.
        var panel = Add<ContractCompletedPanel>(Obj("ContractCompleted"));
        panel.CashLabel = Label("PaidCash", panel.transform);
        panel.CoinsLabel = Label("PaidCoins", panel.transform);
        panel.XpLabel = Label("PaidXp", panel.transform);
        return Prefab(panel.gameObject);
    }

    static GameObject StepPrefab()
    {
        // Each step row has a vehicle sprite and a done sprite, which Screen prints by name.
        var step = Add<StepUI>(Obj("Step"));
        step.VehicleImage = Add<UI2DSprite>(Obj("Vehicle", step.transform));
        step.CompletedImage = Add<UI2DSprite>(Obj("Done", step.transform));
        return Prefab(step.gameObject);
    }

    /// <summary>
    /// The Cameras root and the UI camera start inactive; the main camera sits under Cameras/Pivot,
    /// beside the free-look camera script on Cameras.
    /// </summary>
    static void Level(bool withCrane)
    {
        var game = Add<GameController>(Obj("GameController"));
        game.Cameras = Inactive(Obj("Cameras"));
        Add<FreeLookCam>(game.Cameras);
        var camera = Obj("Main Camera", Obj("Pivot", game.Cameras.transform).transform);
        Add<Camera>(camera);
        Add<EdgeDetectEffect>(camera).shader = new Shader { name = "EdgeDetect" };
        game.NGUI_Cam = Inactive(Obj("UICamera"));
        Add<Camera>(game.NGUI_Cam);
        // Grass slots form a 4-by-3 grid: i = 5 gives column 1 and row 1, so Grass5 sits at (-20,
        // 0, 20).
        game.GrassGrid = Slots("Grass", 12, i => new Vector3(-30 + 10 * (i % 4), 0, 10 + 10 * (i / 4)));
        // Twenty-four street slots run along z = -20 from x = -115 to x = 115 in steps of 10.
        game.Streets = Slots("Streets", 24, i => new Vector3(-115 + 10 * i, 0, -20));
        game.MoreBoxesAreas = Slots("BoxSlots", 2, i => new Vector3(-40 + 80 * i, 0, 0));
        // Without the crane this field is null, not an empty transform.
        game.CraneBoxesAreas = withCrane ? Slots("CraneSlots", 3, i => new Vector3(-20 + 20 * i, 0, 50)) : null;
        game.Loader = LoaderPrefab();
        game.SteamRoller = SteamrollerPrefab();
        game.Mixer = MixerPrefab();
        game.Excavator = ExcavatorPrefab();
        game.Crane = CranePrefab();
        var box = Obj("Box");
        // The BOX tag equals ConstructionMaterialType.BOX's name, which is how ActionArea counts a
        // box.
        box.tag = "BOX";
        Add<BoxCollider>(box);
        Add<Rigidbody>(box);
        game.DropObjects = new[] { Prefab(box) };
        // The crane box is an instantiated copy of the box, tag and components included, renamed
        // so the two templates can be told apart.
        game.CraneBoxes = new[] { Prefab(Object.Instantiate(box) as GameObject) };
        game.CraneBoxes[0].name = "CraneBox";
        // Boxes count at the DropArea's Zone child, the steamroller on the Road root itself, sand
        // in the Pit's Arrow0 child and dirt in the Container's Can child.
        game.DropObjectAreas = new[] { Areas("DropArea", ConstructionMaterialType.BOX, "Zone") };
        game.StreetsAreas = new[] { Areas("Road", ConstructionMaterialType.ROAD, null) };
        game.FillAreas = new[] { Areas("Pit", ConstructionMaterialType.SAND, "Arrow0") };
        game.Containers = new[] { Areas("Container", ConstructionMaterialType.DIRT, "Can") };
        // The Mountain child carries the DIRT tag and the DirtMountain settings; the prefab stored
        // is its DirtPile parent.
        var mountain = Obj("Mountain", Obj("DirtPile").transform);
        mountain.tag = "DIRT";
        Add<BoxCollider>(mountain);
        var dirt = Add<DirtMountain>(mountain);
        dirt.Steps = 4;
        dirt.Speed = 1;
        dirt.EndPosition = new Vector3(0, -2, 0);
        game.DirtMountains = new[] { Prefab(mountain.transform.parent.gameObject) };

        var hud = Obj("HUD").transform;
        var objective = Add<InGameObjective>(Obj("Objective", hud));
        objective.Icon = Add<UI2DSprite>(Obj("Icon", objective.transform));
        objective.Label = Label("Count", objective.transform);
        objective.Icons = Sprites("loader", "mixer", "steamroller", "excavator", "crane");
        game.TimerLabel = Add<Timer>(Obj("Timer", hud));
        game.TimerLabel.Label = Add<UILabel>(game.TimerLabel.gameObject);
        var pauseButton = Add<PauseButton>(Obj("PauseButton", hud));
        // The pause button's own box collider is handed over as ColliderButton; it is also the
        // collider tap checks before sending OnClick.
        pauseButton.ColliderButton = Add<BoxCollider>(pauseButton.gameObject);
        var pause = Add<PausePanel>(Obj("Pause", hud));
        pause.Container = Inactive(Obj("PauseMenu", pause.transform));
        Button("Resume", pause.Container.transform, pause, "Resume");
        Button("PauseToMenu", pause.Container.transform, pause, "GoToMenu");
        var stepDone = Add<StepCompelted>(Obj("StepCompleted", hud));
        stepDone.ShowTween = Add<TweenPosition>(Label("Banner", stepDone.transform, "Step completed!").gameObject);
        // Starting with value equal to from leaves the banner at (0, 500, 0), which Hidden treats
        // as off screen until the tween moves it.
        stepDone.ShowTween.from = stepDone.ShowTween.value = new Vector3(0, 500, 0);
        stepDone.ShowTween.duration = 0.5f;
        stepDone.ShowTween.enabled = false;
        stepDone.ShowTime = 2;
        var won = Add<LevelWon>(Obj("LevelWon", hud));
        var wonPanel = Inactive(Obj("WonPanel", won.transform));
        won.Container = wonPanel;
        won.Cash = Label("Cash", wonPanel.transform);
        won.Coin = Label("Coins", wonPanel.transform);
        won.XP = Label("XP", wonPanel.transform);
        won.TimeToWait = Label("Wait", wonPanel.transform, "Your payment arrives in {0} minutes");
        Button("WonToMenu", wonPanel.transform, won, "GoToMenu");
        game.LostPanel = Inactive(Obj("Lost", hud));
        Label("LostMessage", game.LostPanel.transform, "Time is up!");
        Button("PlayAgain", game.LostPanel.transform, game, "PlayAgain");
        Button("LostToMenu", game.LostPanel.transform, game, "BackToMenu");
        var loading = Add<LoadingScreen>(Obj("Loading", hud));
        loading.Image = Inactive(Label("LoadingImage", loading.transform, "Loading...").gameObject);
        var keys = Add<KeyBinder>(Obj("Keys"));
        keys.Key = KeyCode.Escape;
        // Escape is bound to the pause button's OnClick, the same message tap sends.
        keys.Targets.Add(new EventDelegate(pauseButton, "OnClick"));
    }

    static GameObject LoaderPrefab()
    {
        var loader = Machine("Loader");
        var control = Add<LoaderController>(loader);
        control.Lift = Obj("Lift", loader.transform);
        control.MoveSpeedY = 0.05f;
        control.MoveSpeedZ = 0.002f;
        Controls<ControlUILoader>(loader);
        return Prefab(loader);
    }

    // The steamroller drives with the loader's controls and has no lift: its lift buttons are empty.
    static GameObject SteamrollerPrefab()
    {
        var roller = Machine("Steamroller");
        var control = Add<SteamrollerController>(roller);
        control.RollingThing = Obj("Roller", roller.transform);
        // Tagged ROAD with its own box collider, so the roller entering the Road trigger is
        // counted by ActionArea.
        control.RollingThing.tag = "ROAD";
        Add<BoxCollider>(control.RollingThing);
        control.TurningSpeed = 10;
        var ui = Controls<ControlUILoader>(roller);
        // Controls has already placed these two, so they are replaced with freshly constructed
        // values.
        ui.LiftUp = new TouchScreenVal();
        ui.LiftDown = new TouchScreenVal();
        return Prefab(roller);
    }

    static GameObject MixerPrefab()
    {
        var mixer = Machine("Mixer");
        var control = Add<MixerController>(mixer);
        control.MixingThing = Obj("Drum", mixer.transform);
        var sand = Obj("Sand", mixer.transform);
        // The sand particles carry the SAND tag, which the Pit's Arrow0 area counts through
        // OnParticleCollision.
        sand.tag = "SAND";
        control.FallingCement = Add<ParticleSystem>(sand);
        control.TurningSpeed = 5;
        Controls<ControlUIMixer>(mixer);
        return Prefab(mixer);
    }

    static GameObject ExcavatorPrefab()
    {
        var excavator = Machine("Excavator");
        var control = Add<ExcavatorController>(excavator);
        control.ArmSpeed = 30;
        control.RotationSpeed = 30;
        control.Base = Obj("Base", excavator.transform);
        // The arm chain, each offset local to its parent: Arm1 2 units above the base, Arm2 4
        // forward of Arm1, Shovel 3 forward of Arm2.
        control.Arm1 = Obj("Arm1", control.Base.transform, 0, 2);
        control.Arm2 = Obj("Arm2", control.Arm1.transform, 0, 0, 4);
        control.Shovel = Obj("Shovel", control.Arm2.transform, 0, 0, 3);
        control.TrackMaterial = new Material(new Shader { name = "Tracks" });
        Add<BoxCollider>(control.Shovel);
        var shovel = Add<Shovel>(control.Shovel);
        // The shovel takes only dirt; its Load child is a CraneArm ending at (0, 0.5, 0), and its
        // falling dirt is tagged DIRT for the Container's Can area.
        shovel.AcceptedTypes = new[] { ConstructionMaterialType.DIRT };
        shovel.DirtTaken = Add<CraneArm>(Obj("Load", control.Shovel.transform));
        shovel.DirtTaken.EndPosition = new Vector3(0, 0.5f, 0);
        var dirt = Obj("Dirt", control.Shovel.transform);
        dirt.tag = "DIRT";
        shovel.FallingDirt = Add<ParticleSystem>(dirt);
        Controls<ControlUIExcavator>(excavator);
        return Prefab(excavator);
    }

    static GameObject CranePrefab()
    {
        var crane = Machine("Crane");
        var control = Add<CraneController>(crane);
        control.ArmSpeed = 0.5f;
        control.RotationSpeed = 30;
        // Turret, then a boom 3 units up, then two CraneArms each ending 4 along z, then the hook.
        control.Crane = Obj("Turret", crane.transform);
        control.Crane1 = Obj("Boom", control.Crane.transform, 0, 3);
        control.Arm1 = Add<CraneArm>(Obj("Arm1", control.Crane1.transform));
        control.Arm1.EndPosition = new Vector3(0, 0, 4);
        control.Arm2 = Add<CraneArm>(Obj("Arm2", control.Arm1.transform));
        control.Arm2.EndPosition = new Vector3(0, 0, 4);
        var hook = Obj("Hook", control.Arm2.transform);
        // The hook takes boxes only and has its own rigidbody and collider.
        Add<CraneHook>(hook).AcceptedType = ConstructionMaterialType.BOX;
        Add<Rigidbody>(hook);
        Add<BoxCollider>(hook);
        Controls<ControlUICrane>(crane);
        return Prefab(crane);
    }

    static GameObject Machine(string name)
    {
        var machine = Obj(name);
        // Every machine is tagged Player and gets a box collider and rigidbody before its
        // controller and controls are added.
        machine.tag = "Player";
        Add<BoxCollider>(machine);
        Add<Rigidbody>(machine);
        return machine;
    }

    // Where each on-screen control sits: the top left of a 120 pixel square, by the controls' field names.
    static readonly Dictionary<string, Vector2> Layout = new Dictionary<string, Vector2>
    {
        { "AccelerateButton", new Vector2(1120, 560) }, { "BrakeButton", new Vector2(960, 560) },
        { "LiftUp", new Vector2(40, 400) }, { "LiftDown", new Vector2(40, 560) },
        { "ActivateMixer", new Vector2(40, 400) }, { "StopMixer", new Vector2(40, 560) },
        { "LockToGround", new Vector2(40, 560) }, { "UnlockFromGround", new Vector2(40, 560) },
        { "RotateLeft", new Vector2(200, 400) }, { "RotateRight", new Vector2(360, 400) },
        { "Expand", new Vector2(200, 560) }, { "Contract", new Vector2(360, 560) },
        { "LeanForward", new Vector2(800, 400) }, { "LeanBackwards", new Vector2(800, 560) },
        { "Lift", new Vector2(800, 400) }, { "Drop", new Vector2(800, 560) },
        { "ShovelUp", new Vector2(960, 400) }, { "ShovelDown", new Vector2(960, 560) }
    };

    // The machine's on-screen controls, each named after its field and placed by Layout.
    static T Controls<T>(GameObject machine) where T : ControlsUI
    {
        // Every public TouchScreenVal field of T, the inherited AccelerateButton and BrakeButton
        // included, gets a 120-pixel square at its Layout corner, so AccelerateButton becomes
        // Rect(1120, 560, 120, 120); a field missing from Layout throws KeyNotFoundException while
        // the scene builds.
        var ui = Add<T>(machine);
        foreach (var field in typeof(T).GetFields())
        {
            if (field.FieldType == typeof(TouchScreenVal))
            {
                var corner = Layout[field.Name];
                field.SetValue(ui, new TouchScreenVal { Area = new Rect(corner.x, corner.y, 120, 120), Texture = new Texture2D { name = field.Name } });
            }
        }
        return ui;
    }

    // A prefab whose named children (or itself, when none are named) take one material.
    static GameObject Areas(string name, ConstructionMaterialType material, params string[] children)
    {
        var root = Obj(name);
        // Passing null for children puts the area on the root itself; otherwise each name becomes
        // a child that takes the area.
        foreach (var target in children == null ? new[] { root } : System.Array.ConvertAll(children, c => Obj(c, root.transform)))
        {
            Add<ActionArea>(target).AcceptedMaterials = new[] { material };
            // A trigger, so objects pass through and ActionArea sees OnTriggerEnter.
            Add<BoxCollider>(target).isTrigger = true;
        }
        return Prefab(root);
    }

    static Transform Slots(string name, int count, System.Func<int, Vector3> position)
    {
        var parent = Obj(name).transform;
        for (int i = 0; i < count; i++)
        {
            // Children are named by index, Grass0 to Grass11 for the grass grid; the position
            // function is called three times per slot.
            Obj(name + i, parent, position(i).x, position(i).y, position(i).z);
        }
        return parent;
    }

    static MissionDTO Contract(string scene, int minutes, int coins, int cash, int xp, params Step[] steps)
    {
        // Every contract gets TimeToDoTheTask 240.
        return new MissionDTO { SceneName = scene, MinutesToCompletion = minutes, TimeToDoTheTask = 240, CoinReward = coins, CashReward = cash, Xp = xp, Steps = steps };
    }

    static Step Job(MissionType vehicle, int amount)
    {
        return new Step { TypeVehicle = vehicle, Amount = amount };
    }

    static void Buy(string name, Transform parent, TweenAlpha notEnough, MissionType vehicle, BuyItem.Currency currency, float price, bool debug)
    {
        var go = Label(name, parent, debug ? "Get " + vehicle + " free" : "Buy " + vehicle + " for " + price + " " + currency).gameObject;
        var buy = Add<BuyItem>(go);
        buy.NotEnough = notEnough;
        buy.Vehicle = vehicle;
        buy.BuyWith = currency;
        buy.Price = price;
        buy.IsDebug = debug;
        Add<AudioSource>(go).clip = Clip("click", 0.2f);
        Add<AMSound>(go);
    }

    static GameObject Button(string name, Transform parent, MonoBehaviour target, string method)
    {
        var button = Add<UIButton>(Obj(name, parent));
        button.onClick.Add(new EventDelegate(target, method));
        return button.gameObject;
    }

    static UILabel Label(string name, Transform parent, string text = "")
    {
        var label = Add<UILabel>(Obj(name, parent));
        label.text = text;
        return label;
    }

    static Sprite[] Sprites(params string[] names)
    {
        return System.Array.ConvertAll(names, n => new Sprite { name = n });
    }

    static AudioClip Clip(string name, float length)
    {
        return new AudioClip { name = name, length = length };
    }

    static GameObject Obj(string name, Transform parent = null, float x = 0, float y = 0, float z = 0)
    {
        var go = new GameObject(name);
        // The parent is set before localPosition, so x, y and z are relative to the parent, or
        // world positions when the parent is null.
        go.transform.parent = parent;
        go.transform.localPosition = new Vector3(x, y, z);
        return go;
    }

    static GameObject Inactive(GameObject go)
    {
        go.SetActive(false);
        return go;
    }

    static GameObject Prefab(GameObject go)
    {
        // The object is registered with Engine.MakePrefab and returned unchanged for wiring into
        // fields.
        Engine.MakePrefab(go);
        return go;
    }

    static T Add<T>(GameObject go) where T : Component
    {
        return go.AddComponent<T>();
    }
}
