/*
 * Drives the game through the static Host. Each test calls StartScene to reset the shared input
 * and quit state, seed the random generator and load a scene. It then places prefabs, sets axes or
 * presses keys, runs a number of frames and reads the outcome from named UI objects, tags and
 * components. The helpers search the whole scene by type, name or tag, and Printed captures
 * console output for the tests that check messages. Because this state is static and carries over
 * between tests, every test here begins with StartScene.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

// The engine's state is static, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// One test for each job of the game, run through the scenes that Scenes lays out, then the rules
/// that the jobs rest on.
/// </summary>
public class JobTests
{
    /// <summary>
    /// The fixed seed makes the generated asteroid fields and ships the same in every run. The axes
    /// and the quit flag are cleared because a previous test may have left them set. The control
    /// name picks which steering class Scenes.Register attaches, and the single frame after loading
    /// lets the scene's objects start.
    /// </summary>
    static void StartScene(int scene = 1, string control = "PlayerControls")
    {
        UnityEngine.Random.InitState(7);
        Host.axes.Clear();
        Host.quit = false;
        Scenes.Register(control);
        Host.Load(scene);
        Host.Run(1);
    }

    static T Find<T>() where T : class => Object.FindObjectOfType<T>();
    static GameObject Ship => Find<PlayerResources>().gameObject;
    /// <summary>
    /// Gives null when no object has that name, so TextOf also gives null, and the checks that the
    /// end screen is absent rely on this.
    /// </summary>
    static GameObject Named(string name) => Object.FindObjectsOfType<Transform>().Select(t => t.gameObject).FirstOrDefault(g => g.name == name);
    static string TextOf(string name) => Named(name)?.GetComponent<Text>().text;
    static float Hull => Named("Hull").GetComponent<Image>().fillAmount;
    static GameObject Place(GameObject prefab, float x, float y) => Object.Instantiate(prefab, new Vector3(x, y, 0), Quaternion.identity);
    static GameObject SmallAsteroid => Find<AsteroidCreator>().smallAsteroid_;
    static GameObject[] Tagged(string tag) => Object.FindObjectsOfType<Transform>().Where(t => t.CompareTag(tag)).Select(t => t.gameObject).ToArray();
    /// <summary>
    /// Instantiate appends "(Clone)" to the prefab's name, so this matches only spawned background
    /// asteroids.
    /// </summary>
    static Transform[] Background => Object.FindObjectsOfType<Transform>().Where(t => t.name == "BackgroundAsteroid(Clone)").ToArray();

    // What the engine and the scripts print while the frames run.
    static string Printed(System.Action run)
    {
        // Console output is captured only while run executes, then the previous writer is
        // restored.
        TextWriter console = System.Console.Out;
        var output = new StringWriter();
        System.Console.SetOut(output);
        run();
        System.Console.SetOut(console);
        return output.ToString();
    }

    [Fact]
    public void MenuPlayLoadsTheGameQuitEndsAndEscapeGoesBack()
    {
        StartScene(0);
        // The stub button holds a plain Action, so the click is simulated by calling it directly.
        Named("Play").GetComponent<Button>().onClick();
        Host.Run(1);
        Assert.Equal(1, Host.scene);
        Host.Press(KeyCode.Escape);
        Host.Run(1);
        Assert.Equal(0, Host.scene);
        Named("Quit").GetComponent<Button>().onClick();
        Assert.True(Host.quit);
    }

    [Fact]
    public void SpaceMakesNewFieldsAheadAndClearsThoseLeftBehind()
    {
        StartScene();
        Assert.Contains(Object.FindObjectsOfType<Transform>(), t => t.name == "BackgroundAsteroid(Clone)" && t.position.z > 0);
        // Before the ship moves, the ring of fields reaches past x = -60 on the left but not past
        // 160 on the right. After a move to x = 100, the left side is cleared and new medium
        // asteroids appear beyond 160.
        Assert.Contains(Tagged("asteroid"), a => a.transform.position.x < -60);
        Assert.DoesNotContain(Tagged("asteroid"), a => a.transform.position.x > 160);

        Ship.transform.position = new Vector3(100, 0, 0);
        Host.Run(60);
        Assert.DoesNotContain(Tagged("asteroid"), a => a.transform.position.x < -60);
        Assert.Contains(Tagged("asteroid"), a => a.transform.position.x > 160 && a.name == "MediumAsteroid(Clone)");

        // A step down and left clears the upper right corner of the ring too.
        Ship.transform.position = new Vector3(0, -100, 0);
        Host.Run(50);
        Assert.DoesNotContain(Tagged("asteroid"), a => a.transform.position.x > 160 && a.transform.position.y > 60);

        // Standing still, no background is made only to be destroyed.
        var probe = new GameObject("Probe").AddComponent<BackgroundCount>();
        int background = Background.Length;
        Host.Run(50);
        // most records the largest count seen at the end of any frame, so if it equals the
        // starting count, no frame created extra background that was later destroyed.
        Assert.Equal(background, probe.most);

        // Near the map's edge the background stops at the edge.
        Ship.transform.position = new Vector3(-49700, 0, 0);
        // The ship is placed 300 units inside -50000, and the test checks that making background
        // there prints no error.
        Assert.DoesNotContain("Error", Printed(() => Host.Run(50)));
        Assert.Contains(Background, t => t.position.x < -49000);
    }

    // Counts the background asteroids at the end of each frame, before what the frame destroyed is gone.
    class BackgroundCount : MonoBehaviour
    {
        public int most;
        void LateUpdate() => most = System.Math.Max(most, Background.Length);
    }

    [Theory]
    [InlineData("PlayerControls", "Horizontal")]
    [InlineData("SimpleControls", "Vertical")]
    [InlineData("ControllerRotater", "Fire1")]
    public void EachSteeringMovesTheShip(string control, string axis)
    {
        StartScene(1, control);
        // Confirms that the requested control class, matched by type name, sits on the ship.
        Assert.Contains(Object.FindObjectsOfType<MonoBehaviour>(), b => b.gameObject == Ship && b.GetType().Name == control);
        Host.axes[axis] = 1;
        Host.Run(50);
        Assert.True(Ship.transform.position.x > 1, "moved " + Ship.transform.position);
    }

    [Fact]
    public void CameraFollowsTheShipAndShakesWhenTheJawsClose()
    {
        StartScene();
        Ship.transform.position = new Vector3(3, 4, 0);
        Host.Run(1);
        Transform camera = Find<CameraFollow>().transform;
        // The camera sits at the ship's x and y, with z = -20. Comparing strings compares the
        // rounded values that ToString prints.
        Assert.Equal(new Vector3(3, 4, -20).ToString(), camera.position.ToString());

        // The asteroid is 1.8 above the ship at (3, 4), the same distance that triggers a catch in
        // the next test.
        Place(SmallAsteroid, 3, 5.8f);
        Host.Run(1);
        Assert.True(Find<CameraFollow>().shakeDuration > 0);
        Assert.NotEqual(new Vector3(3, 4, -20).ToString(), camera.position.ToString());
    }

    [Fact]
    public void CatchingAddsTheAsteroidsResourcesAndClosesTheJaws()
    {
        StartScene();
        GameObject asteroid = Place(SmallAsteroid, 0, 1.8f);
        Host.Run(1);
        Assert.False(asteroid.activeSelf);
        Assert.NotEqual("0/10", TextOf("Metal"));
        Assert.Equal("+Metal", TextOf("MetalPopup"));
        Assert.Equal("CloseTeeth", Find<Jaws>().GetComponent<Animator>().lastTrigger);
    }

    [Fact]
    public void AsteroidsHittingTheHullDamageItUntilTheShipIsGone()
    {
        StartScene();
        for (int i = 0; i < 10; ++i)
        {
            Assert.Null(TextOf("EndGameScreen"));
            Place(SmallAsteroid, 0, -1.3f);
            Host.Run(1);
            // Each small asteroid at -1.3 removes 0.1 of the hull: 0.9 after the first hit, down
            // to 0.0 after the tenth, compared to three decimals.
            Assert.Equal(0.9f - i * 0.1f, Hull, 3);
        }
        Assert.Null(Find<PlayerResources>());
        Assert.Equal("Your ship is lost", TextOf("EndGameScreen"));
    }

    [Fact]
    public void SpaceLaunchesAnAsteroidThatDestroysAnEnemyShipIntoScrap()
    {
        StartScene();
        GameObject enemy = Place(Find<ShipSpawner>().ship_, 0, 12);
        Host.Press(KeyCode.Space);
        Host.Run(1);
        // Launching one asteroid spends one of the five starting magma.
        Assert.Equal("4", TextOf("Magma"));
        Host.Run(50);
        Assert.False(enemy.activeSelf);
        Assert.NotNull(Named("Scrap(Clone)"));
        Assert.NotNull(Named("Explosion(Clone)"));
    }

    [Fact]
    public void ScrapTouchingTheShipRepairsIt()
    {
        StartScene();
        Place(Find<AsteroidCreator>().largeAsteroid_, 0, -2.4f);
        Host.Run(1);
        // A large asteroid removes 0.35 of the hull, leaving 0.65. The scrap must then raise it by
        // between 0.1 and 0.25.
        Assert.Equal(0.65f, Hull, 3);
        GameObject scrap = Find<ShipSpawner>().ship_.GetComponent<SpawnScrap>().scrapPrefab[0];
        GameObject placed = Place(scrap, 1.2f, 0);
        Host.Run(2);
        Assert.InRange(Hull, 0.75f, 0.9f);
        Assert.False(placed.activeInHierarchy);
    }

    [Fact]
    public void EnemyShipsMineAsteroidsBeamTheShipAndRest()
    {
        StartScene();
        GameObject miner = Place(Find<ShipSpawner>().ship_, 30, 30);
        GameObject asteroid = Place(SmallAsteroid, 30, 36);
        Host.Run(75);
        Assert.False(asteroid.activeSelf);

        AIShooter shooter = Place(Find<ShipSpawner>().ship_, 0, -6).GetComponent<AIShooter>();
        // Shortening both durations lets one test see mining, resting and mining again.
        shooter.mineDuration_ = 1;
        shooter.restDuration_ = 1;
        // The timeline runs as follows: after 25 frames the beam is on and the hull has dropped,
        // 35 frames later the beam is off, the hull holds for 25 frames of rest, and 30 frames
        // later the beam is on again and the hull falls below the rested value.
        Host.Run(25);
        Assert.True(shooter.GetComponent<LineRenderer>().enabled);
        Assert.True(Hull < 1);
        Host.Run(35);
        float rested = Hull;
        Assert.False(shooter.GetComponent<LineRenderer>().enabled);
        Host.Run(25);
        Assert.Equal(rested, Hull);
        Host.Run(30);
        Assert.True(shooter.GetComponent<LineRenderer>().enabled);
        Assert.True(Hull < rested);
    }

    [Fact]
    public void LevellingUpSpendsTheCountsGrowsTheShipAndEndsWithThePlanet()
    {
        StartScene();
        PlayerResources resources = Find<PlayerResources>();
        LevellingUp levelling = Find<LevellingUp>();
        // This asteroid damages the hull to 0.9. The level-up afterwards restores the hull to 1.
        Place(SmallAsteroid, 0, -1.3f);
        // Ten metal fills the level-1 target. After the level-up the counter shows 0/25, the
        // precious counter appears with a target of 5, the ship scales to 1.5 and the camera pulls
        // back to z = -30.
        resources.CommonMetalStored = 10;
        Host.Run(60);
        Assert.Equal(2, levelling.currentLevel);
        Assert.Equal(1.5f, Ship.transform.localScale.x);
        Assert.Equal(1, Hull);
        Assert.Equal("0/25", TextOf("Metal"));
        Assert.Equal("0/5", TextOf("Precious"));
        Assert.NotNull(Named("PreciousIcon"));
        Assert.Equal(-30, Find<CameraFollow>().cameraOffset.z);

        resources.CommonMetalStored = 25;
        resources.PreciousMetalStored = 5;
        Host.Run(50);
        resources.CommonMetalStored = 100;
        resources.PreciousMetalStored = 20;
        Host.Run(50);
        Assert.Equal(4, levelling.currentLevel);
        Assert.True(Ship.GetComponent<HealthSystem>().indestructable);
        // At level 4 the ship cannot be destroyed, and the single planet appears 15 units to the
        // right of it.
        Assert.Equal(Ship.transform.position.x + 15, Tagged("Planet").Single().transform.position.x, 3);
    }

    [Fact]
    public void CatchingThePlanetShowsTheWinScreen()
    {
        StartScene();
        Find<LevellingUp>().currentLevel = 3;
        PlayerResources resources = Find<PlayerResources>();
        // Precious metal is collected only once this flag is set, so the flag is set before
        // storing the precious count.
        resources.canCollectPrecious_ = true;
        resources.CommonMetalStored = 100;
        resources.PreciousMetalStored = 20;
        // The right stick turns the ship to face right, and Horizontal moves it, so the ship
        // reaches the planet that appears to its right once it levels up to 4.
        Host.axes["RightStickHorizontal"] = 1;
        Host.axes["Horizontal"] = 1;
        Host.Run(250);
        Assert.Equal("You win!", TextOf("WinScreen"));
        Assert.Null(TextOf("EndGameScreen"));
    }

    [Fact]
    public void AsteroidsTakeTheirSpawnRotationAndSpin()
    {
        StartScene();
        Transform asteroid = Place(SmallAsteroid, 20, 20).transform;
        Assert.Equal((Quaternion.Euler(0, 0, 45) * Vector3.up).ToString(), asteroid.up.ToString());
        Host.Run(50);
        // The asteroid starts turned 45 degrees about z and has spun a further 30 degrees after 50
        // frames.
        Assert.Equal((Quaternion.Euler(0, 0, 75) * Vector3.up).ToString(), asteroid.up.ToString());
    }

    [Fact]
    public void ResourcesAreSpentAllOrNothingAndPreciousWaitsForLevel2()
    {
        StartScene();
        PlayerResources resources = Find<PlayerResources>();
        resources.CommonMetalStored = 3;
        resources.PreciousMetalStored = 2;
        // Before level 2 a precious count of 2 is dropped and reads back as 0.
        Assert.Equal(0, resources.PreciousMetalStored);
        // Each call asks for one more than is held, of magma (5), metal (3) or precious (0). Each
        // call fails, and the next assertion shows that nothing was taken.
        Assert.False(resources.consumeResources(6, 3, 0) || resources.consumeResources(5, 4, 0) || resources.consumeResources(5, 3, 1));
        Assert.Equal((5, 3), (resources.MagmaStored, resources.CommonMetalStored));
        Assert.True(resources.consumeResources(5, 3, 0));
        Assert.Equal(("0", "0/10"), (TextOf("Magma"), TextOf("Metal")));
        resources.canCollectPrecious_ = true;
        resources.PreciousMetalStored = 2;
        Assert.Equal(2, resources.PreciousMetalStored);
    }

    [Fact]
    public void RepairStopsAtFullAndDamageIsIgnoredWhenIndestructibleOrDead()
    {
        StartScene();
        HealthSystem health = Find<HealthSystem>();
        health.TakeDamage(30);
        health.Repair(50);
        // Repair stops at full: 30 damage followed by a 50 repair gives 1, not more.
        Assert.Equal(1, Hull);
        health.indestructable = true;
        health.TakeDamage(30);
        Assert.Equal(1, Hull);
        health.indestructable = false;
        health.TakeDamage(100);
        Assert.Equal(0, Hull);
        GameObject endScreen = Named("EndGameScreen");
        // The screen is hidden so that a second death would show again. It stays hidden, which
        // shows that a dead ship ignores further damage.
        endScreen.SetActive(false);
        health.TakeDamage(10);
        Assert.False(endScreen.activeSelf);
    }

    [Fact]
    public void SpaceWithoutMagmaLaunchesNothingAndSaysSo()
    {
        StartScene();
        Find<PlayerResources>().MagmaStored = 0;
        Host.Press(KeyCode.Space);
        Assert.Contains("Not enough magma fool!", Printed(() => Host.Run(1)));
        Assert.Null(Named("LaunchedAsteroid(Clone)"));
        Assert.Equal("0", TextOf("Magma"));
    }

    [Fact]
    public void TheStartFieldHasSmallAsteroidsClearOfTheShipAndNoShips()
    {
        StartScene();
        GameObject[] asteroids = Tagged("asteroid"), enemies = Tagged("Enemy");
        bool InStart(GameObject g) => Mathf.Abs(g.transform.position.x) < 50 && Mathf.Abs(g.transform.position.y) < 50;
        // On a level 0 field, spots within 2 units of its centre are skipped.
        var crowded = Find<AsteroidCreator>().createAsteroidField(4, 4, Vector3.zero, 0);
        Assert.All(crowded, a => Assert.True(Vector3.Distance(a.transform.position, Vector3.zero) >= 2));
        Assert.DoesNotContain(enemies, InStart);
        // The eight fields around it are level 1: small asteroids and two ships each (a ship that
        // an asteroid struck at once is scrap).
        Assert.All(asteroids, a => Assert.Equal("SmallAsteroid(Clone)", a.name));
        // 8 surrounding fields with 2 ships each gives 16, counting the ships that became scrap.
        Assert.Equal(16, enemies.Length + Tagged("Scrap").Length);
    }

    [Fact]
    public void TheRightStickTurnsTheShipOutsideTheDeadZoneAndKeepsTheHeading()
    {
        StartScene();
        // 0.05 lies inside the dead zone and leaves the ship facing up. A full right stick turns
        // the ship to face right within one frame, and releasing the stick keeps that heading.
        Host.axes["RightStickHorizontal"] = 0.05f;
        Host.Run(1);
        Assert.True(Vector3.Distance(Vector3.up, Ship.transform.up) < 0.01f);
        Host.axes["RightStickHorizontal"] = 1;
        Host.Run(1);
        Assert.True(Vector3.Distance(Vector3.right, Ship.transform.up) < 0.01f);
        Host.axes["RightStickHorizontal"] = 0;
        Host.Run(1);
        Assert.True(Vector3.Distance(Vector3.right, Ship.transform.up) < 0.01f);
    }
}
