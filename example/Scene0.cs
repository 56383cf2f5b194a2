/*
 * Builds scene 0 in code. It makes two worlds 100 units apart on y, each with its own camera and
 * three background tiles, plus a ground box in the runner's world. It adds the cop and runner with
 * their mirrors in the cop's world, the UI panels, the GameManager object with its win script and
 * music source, and the prefabs for bullets, cans, spills and bins. The prefabs sit under an
 * inactive holder, so they neither update nor collide until Instantiate copies them out as
 * parentless objects. Build only wires fields; the first engine frame then starts the scripts.
 */
using UnityEngine;

/// <summary>
/// Scene 0 as the engine's scene file would hold it, built from the game's own classes.
/// </summary>
public static class Scene0
{
    public static void Build()
    {
        // Two worlds far apart, so that nothing in one touches anything in the other.
        Transform copWorld = Make(null, 0, 100).transform;
        Transform runnerWorld = Make(null, 0, 0).transform;
        // Both cameras sit 10 units in front of their world's origin, and each follows its own
        // world's row of tiles.
        Camera copCamera = Make(copWorld, 0, 0, -10).AddComponent<Camera>();
        Camera runnerCamera = Make(runnerWorld, 0, 0, -10).AddComponent<Camera>();
        Transform prefabs = Make(null, 0, 0).transform;
        // With the holder inactive, the engine skips Start and Update for its children, and
        // FindObjectsOfType, which physics relies on, skips them too.
        prefabs.gameObject.SetActive(false);

        // The ground is 100000 wide and 1 high, centred at y -4.9, so its top is at -4.4. It has
        // no Rigidbody2D, which is what lets falling bodies land on it.
        Box(Make(runnerWorld, 0, -4.9f), 100000, 1);
        // The cop starts 10 units behind the runner. Both bodies live in the runner's world, where
        // collisions happen.
        Runner badCop = MakeRunner(runnerWorld, copWorld, -10);
        Runner goodRunner = MakeRunner(runnerWorld, copWorld, 0);

        BackgroundManager background = Make(null, 0, 0).AddComponent<BackgroundManager>();
        background.goodCopCamera = copCamera;
        background.backgroundsGoodCop = Tiles(copWorld);
        background.goodRunnerCamera = runnerCamera;
        background.backgroundsGoodRunner = Tiles(runnerWorld);

        // The bar starts while the HUD is still shown, before UIManager hides every panel.
        GameObject hud = Panel(null, 1920);
        ProgressBar progressBar = Panel(hud.transform, 200).AddComponent<ProgressBar>();

        UIManager ui = Make(null, 0, 0).AddComponent<UIManager>();
        ui.startMenu = Panel(null, 400);
        ui.pauseMenuAndroid = Panel(null, 400);
        ui.pauseMenuWebGL = Panel(null, 400);
        ui.hud = hud;
        ui.winMenu = Panel(null, 400);
        // The win panels are children of winMenu, so they count as shown only while winMenu is
        // active as well.
        ui.winCop = Panel(ui.winMenu.transform, 300);
        ui.winRunner = Panel(ui.winMenu.transform, 300);
        ui.playButton = Panel(null, 100);

        GameObject managerObject = Make(null, 0, 0);
        GameManager manager = managerObject.AddComponent<GameManager>();
        winScript win = managerObject.AddComponent<winScript>();
        // This AudioSource on the manager object is the music whose state Describe reports.
        managerObject.AddComponent<AudioSource>();
        win.winMenu = ui.winMenu;
        win.winPolice = ui.winCop;
        win.winManif = ui.winRunner;

        // goodCop and badRunner receive the mirror objects in the cop's world. badCop and
        // goodRunner are the bodies that move and collide.
        manager.goodCop = badCop.other;
        manager.badCop = badCop;
        manager.goodRunner = goodRunner;
        manager.badRunner = goodRunner.other;
        manager.fouleCasseur = Make(copWorld, 0, 0);
        manager.progressBar = progressBar;

        GameObject bullet = Prefab(prefabs, "Bullet", 0.6f, 0.6f);
        // With zero gravity, a bullet keeps a straight line. The "Bullet" tag is set by Prefab.
        bullet.AddComponent<Rigidbody2D>().gravityScale = 0;
        bullet.AddComponent<Bullet>().otherBulletPrefab = Make(prefabs, 0, 0);
        manager.bulletPrefab = bullet;

        // The spill has no Rigidbody2D, so physics treats it like ground. It still gets contact
        // messages when a moving body touches it.
        GameObject spill = Prefab(prefabs, "Untagged", 1, 0.2f);
        spill.AddComponent<Spill>().otherFlaquePrefab = Make(prefabs, 0, 0);

        GameObject can = Prefab(prefabs, "Untagged", 0.5f, 0.5f);
        can.AddComponent<Rigidbody2D>();
        Throwable throwable = can.AddComponent<Throwable>();
        throwable.otherColaPrefab = Make(prefabs, 0, 0);
        // Linking the spill prefab here is how a thrown can can leave a spill behind.
        throwable.flaquePrefab = spill;
        manager.colaPrefab = can;

        // The bin is tagged Obstacle and has no Rigidbody2D. Its mirror prefab carries its own
        // Animator.
        GameObject bin = Prefab(prefabs, "Obstacle", 1, 1.5f);
        bin.AddComponent<Animator>();
        GameObject otherBin = Make(prefabs, 0, 0);
        otherBin.AddComponent<Animator>();
        bin.AddComponent<Trash>().otherTrashPrefab = otherBin;
        manager.trashPrefab = bin;
    }

    /// <summary>
    /// The parent is set first, while the object is still at the world origin, and localPosition
    /// then overwrites the position. So x, y and z are relative to the parent: the cop camera ends
    /// at world (0, 100, -10).
    /// </summary>
    private static GameObject Make(Transform parent, float x, float y, float z = 0f)
    {
        GameObject g = new GameObject();
        g.transform.parent = parent;
        g.transform.localPosition = new Vector3(x, y, z);
        return g;
    }

    private static void Box(GameObject g, float width, float height)
    {
        g.AddComponent<BoxCollider2D>().size = new Vector2(width, height);
    }

    // Resting on the ground, whose top is at y -4.4, with its mirror in the cop's world.
    private static Runner MakeRunner(Transform world, Transform mirrorWorld, float x)
    {
        // The 1 x 2 box centred at y -3.4 has its bottom at -4.4, exactly on the ground's top. The
        // shadow is placed at that height, at z 0.1.
        GameObject g = Make(world, x, -3.4f);
        g.tag = "Player";
        g.AddComponent<Rigidbody2D>();
        Box(g, 1, 2);
        g.AddComponent<Animator>();
        Runner runner = g.AddComponent<Runner>();
        runner.fallSource = g.AddComponent<AudioSource>();
        runner.shootSource = g.AddComponent<AudioSource>();
        runner.shadow = Make(world, x, -4.4f, 0.1f);
        runner.other = Make(mirrorWorld, x, -3.4f);
        runner.other.AddComponent<Animator>();
        runner.otherShadow = Make(mirrorWorld, x, -4.4f, 0.1f);
        return runner;
    }

    private static GameObject[] Tiles(Transform world)
    {
        // Three tiles sit 20 units apart at x -20, 0 and 20, at z 5.
        return new[] { Make(world, -20, 0, 5), Make(world, 0, 0, 5), Make(world, 20, 0, 5) };
    }

    private static GameObject Panel(Transform parent, float width)
    {
        // Passing the RectTransform type gives the panel a RectTransform, whose sizeDelta holds
        // the width.
        GameObject g = new GameObject("panel", typeof(RectTransform));
        g.transform.parent = parent;
        g.GetComponent<RectTransform>().sizeDelta = new Vector2(width, 100);
        return g;
    }

    private static GameObject Prefab(Transform holder, string tag, float width, float height)
    {
        // Every prefab is placed at the origin of the inactive holder.
        GameObject g = Make(holder, 0, 0);
        g.tag = tag;
        Box(g, width, height);
        return g;
    }
}
