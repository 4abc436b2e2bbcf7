// Does what Unity's load of the game scene does: creates the scene's GameObjects, prefabs and blank
// placeholder art and clips, and wires their public fields and button clicks as the scene would.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public static class GameScene
{
    /// <summary>
    /// Each new GameObject joins UnityPlayer's scene list when it is built, so one call builds the
    /// whole scene. A second call without UnityPlayer.Reset would add a second camera, shield and
    /// manager beside the first.
    /// </summary>
    public static GameSceneManager Load()
    {
        GameObject camera = new GameObject("Main Camera");
        // CameraShake, added to this camera below, records this position in Start and puts the
        // camera back on it after each shake; Turret reaches the camera through Camera.main.
        camera.transform.position = new Vector3(0, 0, -10);
        camera.AddComponent<Camera>();

        // Radius 8 at the origin, which is where attackers aim (Vector3.zero); Attacker tells a
        // shield hit by comparing the other object with scene.goShield, which is set to this
        // object below.
        GameObject shield = Circle(Sprite("Shield", 0, 0, new Color(0.2f, 0.7f, 1f)), 8);
        GameObject turret = Sprite("Turret", 0, 0, Color.white);

        // Prefabs
        GameObject bullet = UnityPlayer.Prefab(Circle(Sprite("Bullet", 0, 0, Color.white), 1));
        // Attacker.OnTriggerEnter2D checks this layer to tell a player bullet from the shield;
        // NameToLayer gives the same number on every call with one name.
        bullet.layer = LayerMask.NameToLayer("Bullets");
        // Turret sets the velocity of each copy's body, and the frame loop moves the copy by that
        // velocity every frame.
        bullet.AddComponent<Rigidbody2D>();
        bullet.AddComponent<Bullet>();
        // Reach is radius times x scale: SetSize(2) gives scale 0.5 + 0.25 * 2 = 1, so a size-2
        // attacker meets the shield once the centres are under 2 + 8 = 10 apart.
        GameObject attacker = UnityPlayer.Prefab(Circle(Sprite("Attacker", 0, 0, Color.white), 2));
        attacker.AddComponent<Attacker>();
        GameObject enemyBullet = UnityPlayer.Prefab(Circle(Sprite("EnemyBullet", 0, 0, Color.white), 1));
        // An enemy bullet is an Attacker moving at 15 instead of the default 6; AttackerFiring
        // gives each copy wave -1, so the copy is removed when it touches the shield.
        enemyBullet.AddComponent<Attacker>().speed = 15f;
        GameObject attackerFiring = UnityPlayer.Prefab(Circle(Sprite("AttackerFiring", 0, 0, Color.white), 2));
        attackerFiring.AddComponent<Attacker>();
        // Clone remaps only fields that point at the source's own parts, so every copy of the
        // firing attacker still points at this enemy-bullet template.
        attackerFiring.AddComponent<AttackerFiring>().prefabBullet = enemyBullet;
        GameObject powerUpExplode = UnityPlayer.Prefab(Circle(Sprite("PowerUpExplode", 0, 0, Color.yellow), 3));
        // Each power-up pairs the shared PowerUp component with its own effect component;
        // AttackFactory receives them below in the order explode, freeze.
        powerUpExplode.AddComponent<PowerUp>();
        powerUpExplode.AddComponent<PowerUpExplode>();
        GameObject powerUpFreeze = UnityPlayer.Prefab(Circle(Sprite("PowerUpFreeze", 0, 0, new Color(0.6f, 0.9f, 1f)), 3));
        powerUpFreeze.AddComponent<PowerUp>();
        powerUpFreeze.AddComponent<PowerUpFreeze>();
        // It has no collider, so it takes no part in trigger checks; OverlayPointsFactory gets it
        // below as its template.
        GameObject bonusText = UnityPlayer.Prefab(new GameObject("BonusText"));
        bonusText.AddComponent<TextMeshPro>();

        // Spawn locations: 0-2 down the left, 3-5 down the right, 6-7 top, 8-9 bottom
        float[,] spawns = { { -80, 40 }, { -80, 0 }, { -80, -40 }, { 80, 40 }, { 80, 0 }, { 80, -40 }, { -30, 80 }, { 30, 80 }, { -30, -80 }, { 30, -80 } };
        Transform[] spawnLocations = new Transform[10];
        for (int i = 0; i < 10; i++)
        {
            // Row i gives Spawn i its x and then its y, so Spawn3 sits at (80, 40); the array
            // order and the names must stay matched.
            spawnLocations[i] = Place(new GameObject("Spawn" + i), spawns[i, 0], spawns[i, 1]).transform;
        }
        Transform[] firingLocations =
        {
            Place(new GameObject("Firing0"), -40, 20).transform,
            Place(new GameObject("Firing1"), 40, 20).transform
        };

        // HUD
        Text txtLevelCur = Ui<Text>("txtLevelCur", -100, 90);
        Text txtLevelNext = Ui<Text>("txtLevelNext", 100, 90);
        Text txtScore = Ui<Text>("txtScore", 0, 90);
        RectTransform rectProgress = Bar("ProgressBar", 0, 80, 384);
        Text txtShield = Ui<Text>("txtShield", 0, -90);
        RectTransform rectShield = Bar("ShieldBar", 0, -80, 300);
        TextMeshProUGUI tmpLevelComplete = Ui<TextMeshProUGUI>("tmpLevelComplete", 0, 30);
        // Setting text prints it at once; a later SetActive(true) prints it again, since that is
        // when it appears.
        tmpLevelComplete.text = "Level Complete!";
        tmpLevelComplete.gameObject.SetActive(false);
        TextMeshProUGUI tmpWaveComplete = Ui<TextMeshProUGUI>("tmpWaveComplete", 0, 30);
        tmpWaveComplete.text = "Wave Complete!";
        tmpWaveComplete.gameObject.SetActive(false);

        // The restart button and two texts are children of this panel, so hiding the panel hides
        // them, and GameObject.Find, which sees only active objects, cannot reach them.
        GameObject panelGameOver = Ui<Image>("panelGameOver", 0, 0).gameObject;
        panelGameOver.GetComponent<Image>().color = new Color(0, 0, 0, 0.5f);
        Text txtTapRestart = Ui<Text>("txtTapRestart", 0, -20, panelGameOver);
        txtTapRestart.text = "tap to play";
        Text txtPercentage = Ui<Text>("txtPercentage", 0, 20, panelGameOver);

        Sprite soundOn = new Sprite { name = "sound-on" };
        Sprite soundOff = new Sprite { name = "sound-off" };

        // Instructions, hidden until the first wave of level 1 shows them
        InstructionsAnimate instructions = Ui<TextMeshProUGUI>("Instructions", 0, 0).gameObject.AddComponent<InstructionsAnimate>();
        // The component added on the line before sits on the same object, so GetComponent finds
        // that TextMeshProUGUI.
        instructions.tmpText = instructions.GetComponent<TextMeshProUGUI>();
        instructions.tmpText.text = "tap to shoot";
        // The hands are children of the instructions object, so they hide and show with it.
        instructions.imgHand1 = Ui<Image>("Hand1", 0, 0, instructions.gameObject);
        instructions.imgHand2 = Ui<Image>("Hand2", 0, 0, instructions.gameObject);
        instructions.imgHand3 = Ui<Image>("Hand3", 0, 0, instructions.gameObject);
        // The object is inactive, so the frame loop skips InstructionsAnimate, and its Awake waits
        // until the object is first activated.
        instructions.gameObject.SetActive(false);

        // Services
        GameObject sounds = new GameObject("Sounds");
        SoundsManager soundsManager = sounds.AddComponent<SoundsManager>();
        // One AudioSource plays every clip; each clip is blank and carries only the name that is
        // printed when it plays.
        soundsManager.audioSource = sounds.AddComponent<AudioSource>();
        soundsManager.clipPowerUp = new AudioClip { name = "powerup" };
        soundsManager.clipButtonClick = new AudioClip { name = "button-click" };
        soundsManager.clipLevelUp = new AudioClip { name = "level-up" };
        soundsManager.clipShieldExplosion = new AudioClip { name = "shield-explosion" };
        soundsManager.clipAttackerKilled = new AudioClip { name = "attacker-killed" };
        soundsManager.clipShieldHit = new AudioClip { name = "shield-hit" };
        // Its onInterstitialClosed listener is added further down, once the scene manager exists.
        AdvertManager adverts = new GameObject("Adverts").AddComponent<AdvertManager>();

        OverlayPointsFactory overlay = new GameObject("OverlayPointsFactory").AddComponent<OverlayPointsFactory>();
        overlay.goShield = shield;
        overlay.goPrefabBonusText = bonusText;

        AttackFactory factory = new GameObject("AttackFactory").AddComponent<AttackFactory>();
        factory.SpawnLocations = spawnLocations;
        factory.FiringLocations = firingLocations;
        factory.prefabAttackerSingle = attacker;
        factory.prefabAttackerFiring = attackerFiring;
        factory.prefabsPowerUps = new[] { powerUpExplode, powerUpFreeze };
        factory.overlayFactory = overlay;
        factory.instructions = instructions;
        // The lists start empty rather than null, because AttackerFiring adds each enemy bullet to
        // AttackersList.
        factory.AttackersList = new List<GameObject>();
        factory.PowerupList = new List<GameObject>();

        GameSceneManager scene = new GameObject("GameSceneManager").AddComponent<GameSceneManager>();
        // Attacker.SetExtra reads _scene from the factory, so this must be set before the factory
        // spawns any attacker.
        factory._scene = scene;
        Turret gun = turret.AddComponent<Turret>();
        // Turret reads _scene on every Update for gameOver and gamePaused, and calls FirstTap on
        // its first shot.
        gun._scene = scene;
        gun.prefabBullet = bullet;

        scene.goShield = shield;
        scene.goTurret = turret;
        scene.panelGameOver = panelGameOver;
        scene.tmpLevelComplete = tmpLevelComplete;
        scene.tmpWaveComplete = tmpWaveComplete;
        scene.txtLevelCur = txtLevelCur;
        scene.txtLevelNext = txtLevelNext;
        scene.txtScore = txtScore;
        scene.txtPercentage = txtPercentage;
        scene.rectProgress = rectProgress;
        scene.txtShield = txtShield;
        scene.rectShield = rectShield;
        scene.partExplosion = shield.AddComponent<ParticleSystem>();
        scene.partFanfare = new[] { Place(new GameObject("FanfareLeft"), -60, 0).AddComponent<ParticleSystem>(), Place(new GameObject("FanfareRight"), 60, 0).AddComponent<ParticleSystem>() };
        scene.txtTapRestart = txtTapRestart;
        // It is a child of the game-over panel, so it can be clicked only while the panel is
        // shown; the other buttons are top-level.
        scene.btnRestart = Button("btnRestart", 0, -40, scene.btnPlayClicked, panelGameOver);
        scene.btnExit = Button("btnExit", 100, -90, scene.btnExitApp);
        scene.btnIAP = Button("btnIAP", -100, -90, scene.RemoveAdvertsClicked);
        scene.btnRestore = Button("btnRestore", -70, -90, scene.RestoreClicked);
        // Not stored on the scene; only its click listener links it to the manager.
        Button("btnPrivacy", 70, -90, scene.btnPrivacyPolicy);
        scene.settingSoundButton = Button("btnSound", 100, -70, scene.btnSettingsSound).gameObject;
        scene.playSoundOnButton = soundOn;
        scene.playSoundOffButton = soundOff;
        scene.adverts = adverts;
        // The stub advert raises this at once inside ShowInterstitial, before the next
        // interstitial is requested.
        adverts.onInterstitialClosed.AddListener(scene.OnInterstitialDone);
        scene.soundsObject = soundsManager;
        scene.attackFactory = factory;
        scene.screenShake = camera.AddComponent<CameraShake>();
        scene.overlayFactory = overlay;
        // Program ignores the returned manager; every object stays reachable through the scene
        // list.
        return scene;
    }

    /// <summary>
    /// Sets z to 0, so every placed object lies on one plane, where the trigger distances use x and
    /// y.
    /// </summary>
    static GameObject Place(GameObject go, float x, float y)
    {
        go.transform.position = new Vector3(x, y, 0);
        return go;
    }

    static GameObject Sprite(string name, float x, float y, Color color)
    {
        GameObject go = Place(new GameObject(name), x, y);
        go.AddComponent<SpriteRenderer>().color = color;
        return go;
    }

    static GameObject Circle(GameObject go, float radius)
    {
        // The radius is unscaled; the trigger check multiplies it by the object's x scale.
        go.AddComponent<CircleCollider2D>().radius = radius;
        return go;
    }

    static T Ui<T>(string name, float x, float y, GameObject parent = null) where T : Component, new()
    {
        GameObject go = Place(new GameObject(name), x, y);
        // Position is set before parenting and is never made relative to the parent, so x and y
        // are absolute, not offsets.
        go.transform.parent = parent == null ? null : parent.transform;
        return go.AddComponent<T>();
    }

    static RectTransform Bar(string name, float x, float y, float width)
    {
        // Adds a RectTransform beside the Image to carry the width; the height is always 12.
        RectTransform rect = Ui<Image>(name, x, y).gameObject.AddComponent<RectTransform>();
        rect.sizeDelta = new Vector2(width, 12);
        return rect;
    }

    static Button Button(string name, float x, float y, UnityEngine.Events.UnityAction click, GameObject parent = null)
    {
        // A button is an Image with a Button on the same object, and click is the only listener it
        // gets here.
        Button button = Ui<Image>(name, x, y, parent).gameObject.AddComponent<Button>();
        button.onClick.AddListener(click);
        return button;
    }
}
