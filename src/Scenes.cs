/*
 * Builds the main menu and the game scene in code and registers their builders with Host, so that
 * Host.Load(0) or Host.Load(1) runs the matching method. BuildGame first makes the particle,
 * asteroid, scrap, enemy and planet prefabs as objects kept out of the scene, because later
 * components receive them as references. It then builds the canvas, the ship, the camera and the
 * spawner. Configured values reach their fields through Set by field name, private fields
 * included, as Unity's serialized values would.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The scenes and prefabs that Unity's editor made, laid out in code: build index 0 is the main
/// menu, 1 the game. There is no art: every model is a placeholder.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// control names the ship's steering script: PlayerControls, SimpleControls or ControllerRotater.
    /// </summary>
    public static void Register(string control = "PlayerControls")
    {
        Host.Register(0, BuildMenu);
        // The lambda captures control, so every build of scene 1, a reload included, attaches the
        // same steering script.
        Host.Register(1, () => BuildGame(control));
    }

    static void BuildMenu()
    {
        LevelChange levelChange = new GameObject("Menu").AddComponent<LevelChange>();
        // Program clicks a button by matching the typed word to the object's name, so the names
        // Play and Quit are also the words that press them.
        MenuButton("Play").onClick = levelChange.ChangeLevel;
        MenuButton("Quit").onClick = levelChange.QuitGame;
    }

    // A button labelled with its name.
    static Button MenuButton(string name)
    {
        GameObject button = new GameObject(name);
        button.AddComponent<Text>().text = name;
        return button.AddComponent<Button>();
    }

    static void BuildGame(string control)
    {
        // Host.Prefab objects stay out of the scene, so FindObjectsOfType skips them and they get
        // no messages until they are instantiated.
        ParticleSystem poof = Host.Prefab("Poof").AddComponent<ParticleSystem>();
        ParticleSystem explosion = Host.Prefab("Explosion").AddComponent<ParticleSystem>();
        ParticleSystem repair = Host.Prefab("Repair").AddComponent<ParticleSystem>();

        // The UI
        GameObject canvas = new GameObject("Canvas");
        UiManager ui = canvas.AddComponent<UiManager>();
        // The precious number and icon start inactive and are handed to LevellingUp further down.
        GameObject preciousNum = Child("Precious", canvas, false);
        GameObject preciousIcon = Child("PreciousIcon", canvas, false);
        preciousIcon.AddComponent<Image>();
        GameObject hull = Child("Hull", canvas);
        GameObject[] popups = { Popup("MagmaPopup", canvas, "+Magma"), Popup("MetalPopup", canvas, "+Metal"), Popup("PreciousPopup", canvas, "+Precious") };
        ui.winScreen = Popup("WinScreen", canvas, "You win!");
        // A field name that is misspelt makes Host.Set throw MissingFieldException while scene 1
        // is being built, not when the game is played.
        Set(ui, ("magmaText", Child("Magma", canvas).AddComponent<Text>()), ("metalText", Child("Metal", canvas).AddComponent<Text>()),
            ("preciousMetalText", preciousNum.AddComponent<Text>()), ("hullValue", hull.AddComponent<Image>()),
            ("resourcePopups", popups), ("endGameScreen", Popup("EndGameScreen", canvas, "Your ship is lost")));

        // The prefabs
        GameObject scrap = Host.Prefab("Scrap");
        scrap.tag = "Scrap";
        scrap.AddComponent<Rigidbody>();
        scrap.AddComponent<SphereCollider>();
        // The scrap prefab gets a Rigidbody, a collider and a repair range of 10 to 25.
        Scrap repairing = scrap.AddComponent<Scrap>();
        repairing.minRepairValue = 10;
        repairing.maxRepairValue = 25;
        Set(repairing, ("repairParticle", repair));

        GameObject enemy = Host.Prefab("EnemyShip");
        enemy.tag = "Enemy";
        enemy.AddComponent<SphereCollider>().radius = 1;
        enemy.AddComponent<ShipMovement>();
        enemy.AddComponent<LineRenderer>();
        enemy.AddComponent<AIShooter>();
        enemy.AddComponent<SpawnScrap>().scrapPrefab = new[] { scrap };

        // The launched asteroid is made before the ship because the ship's AsteroidLauncher needs
        // it as its asteroidPrefab.
        GameObject launched = Asteroid("LaunchedAsteroid", 0.4f, poof, explosion, ("spawnedByPlayer", true), ("magmaValue", 1), ("damageDoneOnCollision", 10));
        GameObject planet = Host.Prefab("Planet");
        planet.tag = "Planet";
        planet.AddComponent<SphereCollider>().radius = 3;
        // Each of the planet's value lists holds a single 0.
        int[] none = { 0 };
        Set(planet.AddComponent<AsteroidBehaviour>(), ("magmaValues", none), ("metalValues", none), ("pMetalValues", none), ("poofParticle", poof));
        planet.GetComponent<AsteroidBehaviour>().win_ = true;

        GameObject background = Host.Prefab("BackgroundAsteroid");
        background.AddComponent<Rigidbody>();

        // The ship, with the jaws two levels below it and the launch point beyond them
        GameObject ship = new GameObject("Ship");
        ship.tag = "Damageable";
        ship.AddComponent<Rigidbody>().drag = 1;
        ship.AddComponent<SphereCollider>().radius = 1;
        PlayerResources resources = ship.AddComponent<PlayerResources>();
        Set(resources, ("_magmaStored", 5), ("uiScript", ui));
        Set(ship.AddComponent<HealthSystem>(), ("maxHealth", 100f), ("destroyOnDeath", true), ("uiScript", ui));
        // This nests Jaws under JawsPivot under Ship, so jaws.transform.parent on the next line is
        // the pivot. For example, with the ship at the origin and not rotated, the jaws sit at (0,
        // 1, 0), and the launch point sits at (0, 2.5, 0).
        GameObject jaws = Child("Jaws", Child("JawsPivot", ship));
        jaws.transform.parent.localPosition = new Vector3(0, 1, 0);
        jaws.tag = "AsteroidCatcher";
        // The jaws' collider is a trigger.
        SphereCollider catcher = jaws.AddComponent<SphereCollider>();
        catcher.isTrigger = true;
        jaws.AddComponent<Animator>();
        GameObject launchPoint = Child("LaunchPoint", ship);
        launchPoint.transform.localPosition = new Vector3(0, 2.5f, 0);
        Set(ship.AddComponent<AsteroidLauncher>(), ("asteroidPrefab", launched), ("asteroidSpawnPosition", launchPoint.transform),
            ("_playerResources", resources), ("launchVelocity", 1000f), ("spawnDirection", Vector3.up));
        // Any control name other than SimpleControls or ControllerRotater, a misspelt one
        // included, falls back to PlayerControls.
        if (control == "SimpleControls")
            Set(ship.AddComponent<SimpleControls>(), ("movementSpeed", 10f), ("m_EulerAngleVelocity", new Vector3(0, 0, -180)));
        else if (control == "ControllerRotater")
            Set(ship.AddComponent<ControllerRotater>(), ("moveSpeed", 10f), ("turnSpeed", 360f));
        else
            Set(ship.AddComponent<PlayerControls>(), ("playerMovementSpeed", 10f), ("playerRotationSpeed", 10f));

        GameObject camera = new GameObject("Camera");
        camera.tag = "MainCamera";
        CameraFollow follow = camera.AddComponent<CameraFollow>();
        Set(follow, ("followTarget", ship.transform), ("cameraOffset", new Vector3(0, 0, -20)));
        follow.shakeAmount = 0.3f;
        // The jaws get the camera's follow script and a 0.3 shake duration.
        Set(jaws.AddComponent<Jaws>(), ("cameraScript", follow), ("screenShakeDuration", 0.3f));

        LevellingUp levelling = ship.AddComponent<LevellingUp>();
        levelling.camera_ = follow;
        levelling.ui_ = ui;
        levelling.preciousIcon_ = preciousIcon;
        levelling.preciousNum_ = preciousNum;
        levelling.planet_ = planet;

        // Space: the spawner, with a child that makes the asteroids and the ships
        GameObject spawner = new GameObject("Spawner");
        // The spawner is given the ship as player_.
        spawner.AddComponent<GeneralSpawner>().player_ = ship;
        GameObject creators = Child("Creators", spawner);
        AsteroidCreator creator = creators.AddComponent<AsteroidCreator>();
        // The three sizes differ in radius (0.4, 0.8 and 1.5), in collision damage (10, 20 and 35)
        // and in their magma, metal and precious value pairs.
        creator.smallAsteroid_ = Asteroid("SmallAsteroid", 0.4f, poof, explosion, ("magmaValues", new[] { 0, 1 }),
            ("metalValues", new[] { 1, 2 }), ("pMetalValues", new[] { 0, 1 }), ("damageDoneOnCollision", 10));
        creator.mediumAsteroid_ = Asteroid("MediumAsteroid", 0.8f, poof, explosion, ("magmaValues", new[] { 1, 2 }),
            ("metalValues", new[] { 2, 4 }), ("pMetalValues", new[] { 1, 2 }), ("damageDoneOnCollision", 20));
        creator.largeAsteroid_ = Asteroid("LargeAsteroid", 1.5f, poof, explosion, ("magmaValues", new[] { 2, 3 }),
            ("metalValues", new[] { 4, 6 }), ("pMetalValues", new[] { 2, 3 }), ("damageDoneOnCollision", 35));
        creator.backgroundAsteroid_ = background;
        // Field asteroids only: a launched one keeps the launch point's rotation for its push.
        foreach (GameObject asteroid in new[] { creator.smallAsteroid_, creator.mediumAsteroid_, creator.largeAsteroid_ })
            asteroid.AddComponent<SpawnRotation>().spawnRotation = new Vector3(0, 0, 45);
        creators.AddComponent<ShipSpawner>().ship_ = enemy;
    }

    /// <summary>
    /// Creates an asteroid prefab tagged with lower-case "asteroid".
    /// </summary>
    static GameObject Asteroid(string name, float radius, ParticleSystem poof, ParticleSystem explosion, params (string, object)[] values)
    {
        GameObject asteroid = Host.Prefab(name);
        asteroid.tag = "asteroid";
        asteroid.AddComponent<Rigidbody>();
        asteroid.AddComponent<SphereCollider>().radius = radius;
        AsteroidBehaviour behaviour = asteroid.AddComponent<AsteroidBehaviour>();
        // The particles are set before the per-size values, so a values list that named
        // poofParticle or explosionParticle would override them.
        Set(behaviour, ("poofParticle", poof), ("explosionParticle", explosion));
        Set(behaviour, values);
        asteroid.AddComponent<AsteroidMovement>().rotation_ = new Vector3(0, 0, 30);
        return asteroid;
    }

    /// <summary>
    /// Setting the parent takes the child out of Host's roots. An inactive child is skipped by
    /// FindObjectsOfType, together with everything below it.
    /// </summary>
    static GameObject Child(string name, GameObject parent, bool active = true)
    {
        GameObject child = new GameObject(name);
        child.transform.parent = parent.transform;
        child.SetActive(active);
        return child;
    }

    // An inactive object with a text, shown by the UiManager.
    static GameObject Popup(string name, GameObject parent, string text)
    {
        GameObject popup = Child(name, parent, false);
        popup.AddComponent<Text>().text = text;
        return popup;
    }

    /// <summary>
    /// The pairs are applied in order. A missing field throws on its own pair, so the pairs after
    /// it are never set.
    /// </summary>
    static void Set(object target, params (string field, object value)[] values)
    {
        foreach (var v in values)
            Host.Set(target, v.field, v.value);
    }
}
