// The host's part of the engine: builds the two scenes as Unity would hold them (art and sound are blank
// placeholders named for what they stand for) and turns typed commands into taps, touches, keys and frames.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Example
{
    /// <summary>
    /// One simulated frame at 30 frames a second. "wait" turns seconds into frames with
    /// Math.Round(S / Dt), so "wait 2" runs 60 frames and "wait 0.5" runs 15.
    /// </summary>
    const float Dt = 1 / 30f;
    const string Usage = "commands: arrow, buy, yes, no, close, play, pause, fire, drag DX DY, wait S, cash N, sound 0|1, music 0|1, level M L, show";

    /// <summary>
    /// Loads MainMenu, then runs one command per input line until end of input. FormatException (a
    /// number that won't parse) and IndexOutOfRangeException (a missing argument, as in "drag 5")
    /// print the usage line and the loop goes on.
    /// </summary>
    public static void Main()
    {
        Start("MainMenu");
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            try { Command(line); }
            catch (FormatException) { Console.WriteLine(Usage); }
            catch (IndexOutOfRangeException) { Console.WriteLine(Usage); }
        }
    }

    /// <summary>
    /// Host.Reset marks every object destroyed, including kept ones, and clears timers and time.
    /// The builders must be registered before Load, which looks the scene up by name, as
    /// SceneManager.LoadScene later does. The one frame runs each script's Start and first Update
    /// before the first command.
    /// </summary>
    public static void Start(string scene)
    {
        Host.Reset();
        Host.scenes["MainMenu"] = MainMenu;
        Host.scenes["PlayScene"] = PlayScene;
        Host.Load(scene);
        Host.Frame(Dt);
    }

    public static void Command(string line)
    {
        // RemoveEmptyEntries drops repeated spaces. An empty or all-space line gives an empty
        // array, so FirstOrDefault yields null and the null case does nothing.
        string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        switch (w.FirstOrDefault())
        {
            case null: break;
            case "arrow": Tap<GunSelection>(g => g.ArrowPressed()); break;
            // Buy and play are only pressed while their button object is active. Otherwise Tap
            // reports that the button is not on the screen.
            case "buy": Tap<GunSelection>(g => g.BuyBtnPressed(), g => g.buybtn.activeSelf); break;
            case "play": Tap<GunSelection>(g => g.PlayBtnPressed(), g => g.playbtn.activeSelf); break;
            case "yes": Tap<ConfirmationPopUp>(c => c.YesBtn(), c => c.confirmationPanel.activeSelf); break;
            case "no": Tap<ConfirmationPopUp>(c => c.NoBtn(), c => c.confirmationPanel.activeSelf); break;
            // Close is only accepted while the gun selection panel is hidden, that is, while a
            // pop-up covers it.
            case "close": Tap<MainMenuUiController>(m => m.ClosePopUp(), m => !m.gunselectionUI.activeSelf); break;
            // Pause has no visibility check; it only needs a GamePopUp in the scene, which only
            // PlayScene builds.
            case "pause": Tap<GamePopUp>(p => p.PauseBtnClicked()); break;
            // Host.Frame clears keysDown at the end of each frame, so the F key is seen only in
            // the first of Step's two frames.
            case "fire": Input.keysDown.Add(KeyCode.F); Step(); break;
            case "drag":
                // One moved touch whose delta is the two numbers; "drag 10 -5" moves by (10, -5)
                // in the first frame only.
                Input.touches.Add(new Touch { phase = TouchPhase.Moved, deltaPosition = new Vector2(float.Parse(w[1]), float.Parse(w[2])) });
                Step();
                break;
            case "wait": for (int i = 0; i < Math.Round(float.Parse(w[1]) / Dt); i++) Host.Frame(Dt); break;
            // These three commands write straight to Constants and run no frame, so scripts see
            // the change on the next frame.
            case "cash": Constants.SetTotalCash(int.Parse(w[1])); break;
            case "sound": Constants.setSound(int.Parse(w[1])); break;
            case "music": Constants.setMusic(int.Parse(w[1])); break;
            case "level":
                // Instance finds the GameController built by MainMenu, which DontDestroyOnLoad
                // keeps across scene loads. Both values must be set before "play" loads PlayScene,
                // because GameSceneController reads the mission in Awake.
                Singleton<GameController>.Instance.SelectedMission = int.Parse(w[1]);
                Singleton<GameController>.Instance.SelectedLevel = int.Parse(w[2]);
                break;
            case "show":
                // Roots skips prefabs, so only objects in the scene and their active descendants
                // are printed.
                foreach (GameObject g in Host.Roots()) Show(g, "");
                Console.WriteLine("cash " + Constants.GetTotalCash() + ", time scale " + Time.timeScale);
                break;
            default: Console.WriteLine(Usage); break;
        }
    }

    /// <summary>
    /// Finds the first live component of type T, on an active object in the scene. When there is
    /// none, or onScreen returns false, it prints a message and runs no frame. With no onScreen,
    /// `?.Invoke` yields null, which never equals false, so no check is made.
    /// </summary>
    static void Tap<T>(Action<T> press, Func<T, bool> onScreen = null) where T : UnityEngine.Object
    {
        T button = UnityEngine.Object.FindObjectOfType<T>();
        if (button == null || onScreen?.Invoke(button) == false)
        {
            Console.WriteLine("that button is not on the screen");
            return;
        }
        press(button);
        Step();
    }

    /// <summary>
    /// Two frames let a press settle. Host.Frame skips a timer made in the same frame, so an Invoke
    /// with no delay set up during the first frame's Update fires in the second. A scene load asked
    /// for in the first frame happens at its end, and the new scene's Start runs in the second.
    /// </summary>
    static void Step()
    {
        Host.Frame(Dt);
        Host.Frame(Dt);
    }

    /// <summary>
    /// Skips inactive objects with their whole subtree. For the rest it prints name, world position
    /// and what the visible components hold: text, fill amount, Animator parameters that are true,
    /// renderer texture names and the last clip played. Children are indented two more spaces per
    /// level.
    /// </summary>
    static void Show(GameObject g, string indent)
    {
        if (!g.activeSelf) return;
        string seen = "";
        if (g.GetComponent<Text>() != null) seen += " \"" + g.GetComponent<Text>().text + "\"";
        if (g.GetComponent<Image>() != null) seen += " fill " + g.GetComponent<Image>().fillAmount;
        if (g.GetComponent<Animator>() != null) seen += " [" + string.Join(" ", g.GetComponent<Animator>().parameters.Where(p => p.Value).Select(p => p.Key)) + "]";
        // Reading materials makes the renderer's own copies on first access; textures swapped onto
        // those copies are what get printed.
        if (g.GetComponent<SkinnedMeshRenderer>() != null) seen += " wears " + string.Join(" ", g.GetComponent<SkinnedMeshRenderer>().materials.Select(m => m.mainTexture.name));
        if (g.GetComponent<AudioSource>()?.lastPlayed != null) seen += " sound " + g.GetComponent<AudioSource>().lastPlayed.name;
        Console.WriteLine(indent + g.name + " " + g.transform.position + seen);
        foreach (Transform child in g.transform.children) Show(child.gameObject, indent + "  ");
    }

    /// <summary>
    /// A null parent makes a root object. New objects start active, so SetActive(true) changes
    /// nothing and only active: false deactivates.
    /// </summary>
    static GameObject Make(string name, Transform parent, float x = 0, float y = 0, float z = 0, bool active = true)
    {
        var g = new GameObject(name);
        g.transform.SetParent(parent, false);
        g.transform.localPosition = new Vector3(x, y, z);
        g.SetActive(active);
        return g;
    }

    static GameObject Label(string name, Transform parent, string text, bool active = true)
    {
        GameObject g = Make(name, parent, active: active);
        g.AddComponent<Text>().text = text;
        return g;
    }

    static AudioClip Clip(string name) => new AudioClip { name = name };

    /// <summary>
    /// The texture carries the material's name, so Show prints the cloth's name.
    /// </summary>
    static Material Cloth(string name) => new Material { name = name, mainTexture = new Texture { name = name } };

    static void MainMenu()
    {
        GameObject game = Make("GameController", null);
        // The AudioSource is added first because SoundController plays its button clip through
        // GetComponent<AudioSource>().
        game.AddComponent<AudioSource>();
        game.AddComponent<SoundController>().btnClip = Clip("button");
        game.AddComponent<GameController>().soundContoller = game.GetComponent<SoundController>();

        MainMenuUiController ui = Make("MainMenuUi", null).AddComponent<MainMenuUiController>();
        ui.gunselectionUI = Make("GunSelection", ui.transform);
        Transform panel = ui.gunselectionUI.transform;
        GunSelection guns = ui.gunselectionUI.AddComponent<GunSelection>();
        guns.title = Label("Title", panel, "").GetComponent<Text>();
        guns.totalCash = Label("Cash", panel, "").GetComponent<Text>();
        guns.loadingPanel = Label("Loading", panel, "LOADING...", false);
        // gunsList and statsList are matched by index. Only gun 0 and its stats start visible, and
        // 15000 is the price shown for the other gun.
        guns.gunsList = new[] { Make("Gun_0", panel), Make("Gun_1", panel, active: false) };
        guns.statsList = new[] { Label("Stats_0", panel, "damage 20"), Label("Stats_1", panel, "damage 35", false) };
        guns.playbtn = Label("Play", panel, "PLAY");
        guns.buybtn = Label("Buy", panel, "BUY");
        guns.price = Label("Price", panel, "15000");

        // The confirmation pop-up and the not-enough-cash label start hidden. The confirmation
        // holds both the question and the congratulation text.
        ui.confirmationUI = Make("ConfirmationPopUp", ui.transform, active: false);
        ConfirmationPopUp confirm = ui.confirmationUI.AddComponent<ConfirmationPopUp>();
        confirm.confirmationPanel = Label("Confirmation", ui.confirmationUI.transform, "Buy this gun for 15000? YES / NO");
        confirm.congratulationPanel = Label("Congratulation", ui.confirmationUI.transform, "Congratulations, the gun is yours! CLOSE");
        ui.notenoughcashUI = Label("NotEnoughCash", ui.transform, "Not enough cash. CLOSE", false);
    }

    static void PlayScene()
    {
        LevelController level = Make("LevelController", null).AddComponent<LevelController>();
        // 28 entries each. The enemy count cycles every 14 (index 0 gives 3, 13 gives 16, 14 gives
        // 3 again). The generate speed falls from 30 at index 0 to 3 at index 27.
        level.totalNoOffEnemies = new int[28];
        level.EnemiesGenerateSpeed = new int[28];
        for (int i = 0; i < 28; i++)
        {
            level.totalNoOffEnemies[i] = 3 + i % 14;
            level.EnemiesGenerateSpeed[i] = 30 - i;
        }
        // Four points under the LevelController at x = -150, -50, 50 and 150, all at z 50.
        level.spowningPoints = Enumerable.Range(0, 4).Select(i => Make("SpowningPoint_" + i, level.transform, -150 + 100 * i, 0, 50).transform).ToArray();

        GameObject enemy = Enemy("Enemy");
        Make("EnemyController", null).AddComponent<EnemyController>().enemy_prefab = enemy;
        GameSceneController scene = Make("GameSceneController", null).AddComponent<GameSceneController>();
        scene.selectedLevel = level;
        // The same Enemy prefab also serves as EnemyController's prefab, and "1Enemy" is a second
        // enemy prefab built the same way.
        scene.enemyPrefabs = new[] { enemy, Enemy("1Enemy") };
        scene.civilianPrefabs = new[] { Civilian("Civilian_Male"), Civilian("Civilian_Female") };

        GameObject player = Make("Player", null);
        player.tag = "Player1";
        player.AddComponent<PlayerController>();
        // Scripts find the player and its position by these tags through FindGameObjectWithTag.
        Make("PlayerPosition", player.transform).tag = "PlayerPosition";

        Transform canvas = Make("Canvas", null).transform;
        Make("BloodImg", canvas).tag = "BloodImg";
        GameObject crossHair = Make("CrossHair", canvas);
        crossHair.AddComponent<DragCamera>().speed = 1;
        EnemyCamera enemyCamera = Make("EnemyCamera", null).AddComponent<EnemyCamera>();
        enemyCamera.gameObject.AddComponent<Camera>();
        enemyCamera.cross_hair = crossHair;
        enemyCamera.uiCamera = Make("UiCamera", null).AddComponent<Camera>();

        GameObject holder = Make("GunHolder", canvas, 0, -100);
        holder.AddComponent<AudioSource>();
        Firing firing = holder.AddComponent<Firing>();
        firing.fireClip = Clip("gun_fire");
        firing.Gun = Make("Gun", holder.transform);
        // The muzzle flash starts hidden, 20 above the gun.
        firing.mazzleImg = Make("MuzzleFlash", holder.transform, 0, 20, 0, false);

        GamePopUp popUp = Make("GamePopUp", canvas).AddComponent<GamePopUp>();
        // Prefab takes each pop-up out of the scene, so none shows or runs until it is
        // instantiated.
        popUp.gameOver = Host.Prefab(Label("GameOverPopUp", null, "GAME OVER"));
        popUp.gameClear = Host.Prefab(Label("GameClearPopUp", null, "LEVEL CLEAR"));
        popUp.MsgPanel = Host.Prefab(Label("CivilianMsgPopUp", null, "You shot a civilian!"));
        popUp.pauseUI = Host.Prefab(Label("PausePopUp", null, "PAUSED"));
        popUp.coin_Prefab = Host.Prefab(Make("Coin", null));
        popUp.coin_Prefab.AddComponent<Rigidbody>();
        popUp.coin_Prefab.AddComponent<Coins>();
        // Stays in the scene but inactive, with two hidden civilian children.
        popUp.LevelCompletetionFire = Make("LevelCompletetionFire", null, 0, 0, 30, false);
        Make("Civilian_1", popUp.LevelCompletetionFire.transform, active: false);
        Make("Civilian_2", popUp.LevelCompletetionFire.transform, active: false);

        Make("Background", null).AddComponent<BgController>().bgTexture = new[] { new Sprite { name = "bg_city" } };
    }

    /// <summary>
    /// Makes a prefab root that is out of the scene until cloned. Its scale of 40 by 80 by 10 is
    /// also the box that Physics.Raycast tests, reaching 20 each side in x and 40 in y from the
    /// centre.
    /// </summary>
    static GameObject Character(string name, string tag)
    {
        GameObject g = Host.Prefab(Make(name, null));
        g.tag = tag;
        g.transform.localScale = new Vector3(40, 80, 10);
        g.AddComponent<Animator>();
        g.AddComponent<AudioSource>();
        g.AddComponent<BoxCollider>();
        return g;
    }

    static GameObject Enemy(string name)
    {
        GameObject e = Character(name, "Enemy");
        CharacterMovement enemy = e.AddComponent<CharacterMovement>();
        // Instantiate repoints these fields to the clone's own children because they lie inside
        // the copied hierarchy.
        enemy.EnemyBody = Make("Body", e.transform);
        enemy.EnemyBody.AddComponent<SkinnedMeshRenderer>().sharedMaterials = new[] { Cloth("uniform") };
        enemy.EnemyTexture2 = Enumerable.Range(0, 4).Select(i => new Texture { name = "uniform_" + i }).ToArray();
        enemy.EnemyHealthBar = Make("HealthBar", e.transform, 0, 50);
        enemy.EnemyHealthSlider = Make("Fill", enemy.EnemyHealthBar.transform).AddComponent<Image>();
        enemy.EnemyBlood = Make("Blood", e.transform, active: false);
        enemy.weaponLauncher = Make("Weapon", e.transform, 10, 0, -10);
        // Shot is a separate root prefab, not a child, so every enemy clone's launcher keeps
        // pointing at this same Shot prefab.
        enemy.weaponLauncher.AddComponent<WeaponLauncher>().projectile = Host.Prefab(Make("Shot", null));
        enemy.EnemyDieSound = Clip("enemy_hit");
        enemy.PlayerDieSound = Clip("enemy_fire");
        enemy.special_Clip = Clip("hey_you");
        return e;
    }

    static GameObject Civilian(string name)
    {
        GameObject c = Character(name, "Civilian");
        CivilianController civilian = c.AddComponent<CivilianController>();
        civilian.civilAudio = new[] { Clip("shout_help"), Clip("shout_dont_shoot") };
        // Four cloth materials, each with a texture of the same name; upper and lower body each
        // start with skin plus one garment.
        civilian.CivilTexture = Enumerable.Range(0, 4).Select(i => Cloth("cloth_" + i)).ToArray();
        civilian.upperBody = Make("UpperBody", c.transform).AddComponent<SkinnedMeshRenderer>();
        civilian.lowerBody = Make("LowerBody", c.transform).AddComponent<SkinnedMeshRenderer>();
        civilian.upperBody.sharedMaterials = new[] { Cloth("skin"), Cloth("shirt") };
        civilian.lowerBody.sharedMaterials = new[] { Cloth("skin"), Cloth("trousers") };
        return c;
    }
}
