// The start: a console host that does the engine's part. It builds one level out of the game's scripts on the plain
// engine stand-in (stubs/UnityEngine), runs frames of 1/60 s from the lines typed and prints what the screen shows.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Plays the part of the engine's player loop and input: Main feeds typed lines to Play, which
/// turns words into Input state and clicks, runs Engine.Frame and has Screen read the HUD texts
/// back. Open must run first, because Play and Screen look up the Main Camera and Player objects
/// that Level creates.
/// </summary>
public static class Host
{
    // Each button: the panel that shows it, the object its click reaches and the method called there.
    static readonly (string button, string panel, string target, string method)[] Buttons =
    {
        ("Start", "StartPanel", "StartPanel", "start"), ("Continue", "StartPanel", "Player", "LoadPlayer"),
        ("Quit", "StartPanel", "StartPanel", "QuitGame"), ("Resume", "PausePanel", "PauseMenu", "Resume"),
        ("Save", "PausePanel", "Player", "SavePlayer"), ("Quit", "PausePanel", "PauseMenu", "QuitGame"),
        ("Buy", "ShopPanel", "Shop", "Buy"), ("Buy2", "ShopPanel", "Shop", "Buy2"),
        ("Buy3", "ShopPanel", "Shop", "Buy3"), ("Close", "ShopPanel", "Shop", "Cancel"),
    };
    /// <summary>
    /// Panels added at the end of the status line, in this order, whenever they are active.
    /// </summary>
    static readonly string[] Panels = { "StartPanel", "PausePanel", "ShopPanel" };
    /// <summary>
    /// Any other word is reported as unknown, except a trailing frame count and the name after
    /// click, so a number that is not last, as in 'right 3 up', is reported.
    /// </summary>
    static readonly string[] Words = { "left", "right", "up", "down", "Fire1", "Health", "Cancel", "click", "list" };

    public static void Main()
    {
        // The save folder is created under the working directory if it is missing, and its full
        // path becomes persistentDataPath, where PlayerPrefs.txt and player.save are kept.
        Console.WriteLine(Open(Directory.CreateDirectory("save").FullName));
        // Runs until input ends or a script calls Application.Quit, which sets Engine.Stopped.
        for (string line; !Engine.Stopped && (line = Console.ReadLine()) != null;) Console.WriteLine(Play(line));
        // Destroying every object sends OnDestroy, where PlayerMovement stores BulletSword and
        // saves PlayerPrefs; without this call the choice would not persist.
        Engine.Unload();
    }

    // Builds the level with its saved values in dataPath and shows its first frame.
    public static string Open(string dataPath)
    {
        // Clears the scene, pending invokes, input, time scale and the cached PlayerPrefs, so a
        // second Open starts fresh and rereads prefs from the new path.
        Engine.Reset();
        // PlayerPrefs loads its file lazily from this path on first use, so it must be set before
        // any script's Start runs.
        Application.persistentDataPath = dataPath;
        // Every SceneManager.LoadScene, whatever the name, rebuilds this same level after the
        // frame ends and the old objects are destroyed.
        Engine.Loader = name => Level();
        Level();
        // In one frame with no input every new script gets Start and then its first Update, so the
        // first screen already shows their effect.
        return Play("");
    }

    // One line of input: its words, then one frame, or N frames when it ends in a number N.
    public static string Play(string line)
    {
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries).ToList();
        int frames = 1;
        // A trailing number becomes the frame count and is removed. TryParse writes 0 on failure,
        // so the else restores 1. 'right Fire1 3' gives three frames with the words right and
        // Fire1.
        if (words.Count > 0 && int.TryParse(words[^1], out frames)) words.RemoveAt(words.Count - 1);
        else frames = 1;
        // Held for every frame of the line: right gives 1, left gives -1 and both give 0. Up and
        // down work the same way.
        Input.axes["Horizontal"] = (words.Contains("right") ? 1 : 0) - (words.Contains("left") ? 1 : 0);
        Input.axes["Vertical"] = (words.Contains("up") ? 1 : 0) - (words.Contains("down") ? 1 : 0);
        // These count as pressed only in the first frame, because Input.pressed is cleared after
        // each frame.
        foreach (string button in new[] { "Fire1", "Health", "Cancel" }.Where(words.Contains)) Input.pressed.Add(button);
        // Clicks and lists act before any frame runs, so a click that changes Time.timeScale
        // already affects this line's frames.
        for (int i = 0; i < words.Count; i++)
        {
            // The word after click is consumed as a button name and not checked against Words. A
            // lone trailing click matches Words and does nothing.
            if (words[i] == "click" && i + 1 < words.Count) Click(words[++i]);
            else if (words[i] == "list") foreach (GameObject go in Engine.Scene.Where(g => g.activeInHierarchy)) Console.WriteLine(Describe(go));
            else if (!Words.Contains(words[i])) Console.WriteLine("unknown word: " + words[i]);
        }
        for (int f = 0; f < frames && !Engine.Stopped; f++)
        {
            // What the camera shows: 10 across and 6 up or down from its centre.
            Vector3 eye = GameObject.Find("Main Camera").transform.position;
            // Uses the camera position from before the frame. With the camera at x 0, Enemy1 at x
            // 6 is visible and Enemy2 at x 12 is not. Inactive objects are set too.
            foreach (SpriteRenderer sprite in Engine.Scene.Select(g => g.GetComponent<SpriteRenderer>()).Where(s => s != null))
                sprite.isVisible = Math.Abs(sprite.transform.position.x - eye.x) <= 10 && Math.Abs(sprite.transform.position.y - eye.y) <= 6;
            // Engine.Frame scales this by Time.timeScale, so at scale 0 frames still run, but
            // bodies don't move and Invoke timers don't advance.
            Engine.Frame(1 / 60f);
            Input.pressed.Clear();
        }
        // Axes are dropped after each line, so movement lasts only for the frames of the line that
        // asked for it.
        Input.axes.Clear();
        return Screen();
    }

    /// <summary>
    /// Takes the first button of that name whose panel is active, since Find skips inactive
    /// objects, and sends its method to the target by name. With both StartPanel and PausePanel
    /// shown, Quit goes to StartPanel.
    /// </summary>
    static void Click(string name)
    {
        var button = Buttons.FirstOrDefault(b => b.button == name && GameObject.Find(b.panel) != null);
        // FirstOrDefault on a tuple array gives a tuple of nulls when nothing matches, hence the
        // check on its name.
        if (button.button == null) Console.WriteLine("no button on screen: " + name);
        else GameObject.Find(button.target).SendMessage(button.method);
    }

    /// <summary>
    /// The player position is shown with at most two decimals, so 1.5 stays 1.5 and 0.0833 becomes
    /// 0.08. Empty parts, such as a blank result text or an unfrozen game, are dropped before
    /// joining.
    /// </summary>
    static string Screen()
    {
        Vector3 p = GameObject.Find("Player").transform.position;
        var parts = new[]
        {
            "health" + Shown("HealthText"), "heals" + Shown("HealCountText"), "balance" + Shown("BalanceText"),
            $"player ({p.x:0.##}, {p.y:0.##})", Shown("ResultText"), Time.timeScale == 0 ? "frozen" : "",
        };
        return string.Join(" | ", parts.Concat(Panels.Where(n => GameObject.Find(n) != null)).Where(s => s != ""));
    }

    /// <summary>
    /// The HUD object must be active, because Find skips inactive ones.
    /// </summary>
    static string Shown(string name) => GameObject.Find(name).GetComponent<Text>().text;

    static string Describe(GameObject go)
    {
        Vector3 p = go.transform.position;
        Slider slider = go.GetComponent<Slider>();
        return $"{go.name} [{go.tag}] ({p.x:0.##}, {p.y:0.##})" + (slider == null ? "" : $" {slider.value}/{slider.maxValue}");
    }

    // The host's part of loading a scene: every script in the level with the fields it reads. Art and sound are
    // blank placeholders.
    static void Level()
    {
        // Prefabs are taken out of the scene, so they never start, update or collide. Only the
        // copies made by Instantiate act.
        GameObject explosion = Prefab("Explosion");
        explosion.AddComponent<effect>();
        GameObject spark = Prefab("Spark");
        spark.AddComponent<effect1>();

        GameObject startPanel = Make("StartPanel", 0, 0);
        Panel panel = startPanel.AddComponent<Panel>();
        panel.panelstart = startPanel;
        Set(panel, "firstSelect", Child("StartButton", startPanel));

        // The Rigidbody2D is added before PlayerMovement, whose Start fetches it.
        GameObject playerObject = Make("Player", 0, 0, "Player", 0.5f);
        playerObject.AddComponent<Rigidbody2D>();
        playerObject.AddComponent<Animator>();
        Player player = playerObject.AddComponent<Player>();
        player.PlayerHealth = Hud("HealthText");
        player.HealthCounter = Hud("HealCountText");
        player.text_Result = Hud("ResultText");
        player.MaxHealthCount = 2;
        player.panelstart = startPanel;
        // Velocity set in Update moves the body only from the next frame on. From rest, 'down 60'
        // therefore moves 59 steps of 5/60, about 4.92 units.
        PlayerMovement movement = playerObject.AddComponent<PlayerMovement>();
        movement.speed = 5;
        GameObject arrow = Prefab("Arrow", "Bullet", 0.25f);
        Arrow arrowScript = arrow.AddComponent<Arrow>();
        arrowScript.speed = 20;
        arrowScript.myRigidbody = arrow.AddComponent<Rigidbody2D>();
        arrowScript.m_explosionPrefab = spark;
        GameObject bolt = Bolt("Bolt", spark);
        GameObject fireBolt = Bolt("FireBolt", spark);
        fireBolt.AddComponent<fire>().m_explosionPrefab = explosion;
        // BulletNumber indexes this array: 0 is Arrow, 1 is Bolt and 2 is FireBolt, which also
        // carries fire.
        movement.projectiles = new[] { arrow, bolt, fireBolt };

        Camera camera = Make("Main Camera", 0, 0).AddComponent<Camera>();
        camera.transform.position = new Vector3(0, 0, -10);
        camera.player = playerObject;

        // Hidden panels can't be found by name, so scripts reach them through fields such as
        // pauseMenuUI, and Click refuses their buttons until they are shown.
        GameObject pausePanel = Make("PausePanel", 0, 0);
        pausePanel.SetActive(false);
        PanelPause pause = Make("PauseMenu", 0, 0).AddComponent<PanelPause>();
        pause.pauseMenuUI = pausePanel;
        Set(pause, "firstSelect", Child("ResumeButton", pausePanel));

        GameObject shopPanel = Make("ShopPanel", 0, 0);
        shopPanel.SetActive(false);
        // The trigger sits 6 below the player's start and touches it when the two are closer than
        // 1 + 0.5 = 1.5. After 'down 60' they are about 1.08 apart, so the contact starts.
        PanelShop shop = Make("Shop", 0, -6, "Untagged", 1, true).AddComponent<PanelShop>();
        shop.panelShop = shopPanel;
        shop.text_Money = Hud("BalanceText");
        shop.PriceS = 3;
        shop.Price = 5;
        shop.PriceH = 2;
        shop.target = player;
        Set(shop, "firstSelect", Child("BuyButton", shopPanel));

        GameObject coin = Prefab("Coin", "Money", 0.3f);
        Money money = coin.AddComponent<Money>();
        money.Worth = 5;
        money.getSound = new AudioClip { name = "coin" };
        // Both enemies share one coin prefab. Enemy1 starts within the camera's reach and Enemy2
        // outside it.
        foreach (var (name, x, y) in new[] { ("Enemy1", 6f, 0f), ("Enemy2", 12f, 2f) })
        {
            GameObject enemyObject = Make(name, x, y, "Enemy", 0.5f);
            enemyObject.AddComponent<SpriteRenderer>();
            Enemy enemy = enemyObject.AddComponent<Enemy>();
            enemy.speed = 2;
            enemy.stoppingDistance = 3;
            enemy.retreatDistance = 1;
            EnemyHealth health = enemyObject.AddComponent<EnemyHealth>();
            health.health = 3;
            health.coin = coin;
            health.m_explosionPrefab = explosion;
        }

        // Slider clamps value to 0..maxValue and maxValue starts at 0, so value reads 0 until a
        // script sets maxValue.
        Make("BossSlider", 0, 0).AddComponent<Slider>();
        Make("BossSliderRed", 0, 0).AddComponent<Slider>();
        GameObject redForm = Chaser(Prefab("BossRedForm", "Boss", 1));
        BossHealthRed redHealth = redForm.AddComponent<BossHealthRed>();
        redHealth.health = 10;
        redHealth.BossRed = Prefab("BossRed");
        redHealth.m_explosionPrefab = explosion;
        // At x -174 the boss is far outside the visible 10 units, so its sprite starts invisible.
        BossHealth bossHealth = Chaser(Make("Boss", -174, 3, "Boss", 1)).AddComponent<BossHealth>();
        bossHealth.health = 10;
        bossHealth.BossRed = redForm;
        bossHealth.m_explosionPrefab = explosion;

        // Both missile spawners copy this one trigger bullet.
        GameObject enemyBullet = Prefab("EnemyBullet", "EnemyBullet", 0.25f, true);
        enemyBullet.AddComponent<Rigidbody2D>();
        enemyBullet.AddComponent<EnemyBullet>().m_explosionPrefab = explosion;
        GameObject missiles = Make("MissileSpawner", 40, 0);
        EnemyMissile missile = missiles.AddComponent<EnemyMissile>();
        missile.enemyMissilePrefab = enemyBullet;
        missile.missileSpeed = 250;
        missiles.AddComponent<LookAt>();
        GameObject missilesB = Make("MissileSpawnerB", 40, 10);
        // Turned 180 degrees about z, so its transform.right points along -x.
        missilesB.transform.rotation = Quaternion.Euler(0, 0, 180);
        EnemyMissileB missileB = missilesB.AddComponent<EnemyMissileB>();
        missileB.enemyMissilePrefab = enemyBullet;
        missileB.missileSpeed = 250;
        GameObject projectile = Prefab("EnemyProjectile", "EnemyBullet", 0.25f, true);
        Enemyprojectile projectileScript = projectile.AddComponent<Enemyprojectile>();
        projectileScript.speed = 1.5f;
        projectileScript.m_explosionPrefab = explosion;
        NWay nWay = Make("NWay", 30, -20).AddComponent<NWay>();
        nWay.enemyFireMissilePrefab = projectile;
        nWay.wayNumber = 3;
        Make("Tile", 36, 0, "Tile", 1);

        // CureItem's Life field points back at its own object.
        GameObject cure = Make("CureItem", -6, 0, "Life", 0.5f);
        CureItem cureItem = cure.AddComponent<CureItem>();
        cureItem.getSound = new AudioClip { name = "cure" };
        cureItem.Life = cure;

        // The hidden bubble is held by the GuardZone trigger at the same point. The player's
        // circle reaches the zone when closer than 2.5, so past y 3.5.
        GameObject bubble = Make("Bubble", 0, 6);
        bubble.SetActive(false);
        Make("GuardZone", 0, 6, "Untagged", 2, true).AddComponent<GaurdCon>().Bubble = bubble;
    }

    // A Bullet2 projectile that Arrow1 sets going.
    static GameObject Bolt(string name, GameObject spark)
    {
        // PlayerMovement falls back to Arrow1 when a shot has no Arrow.
        GameObject go = Prefab(name, "Bullet2", 0.25f);
        Arrow1 script = go.AddComponent<Arrow1>();
        script.speed = 15;
        script.myRigidbody = go.AddComponent<Rigidbody2D>();
        script.m_explosionPrefab = spark;
        return go;
    }

    static GameObject Chaser(GameObject go)
    {
        go.AddComponent<SpriteRenderer>();
        Boss boss = go.AddComponent<Boss>();
        boss.speed = 3;
        boss.stoppingDistance = 4;
        boss.retreatDistance = 2;
        return go;
    }

    /// <summary>
    /// The object joins the scene as it is created. A radius above 0 adds a circle collider, solid
    /// unless trigger is set, and 0 adds none.
    /// </summary>
    static GameObject Make(string name, float x, float y, string tag = "Untagged", float radius = 0, bool trigger = false)
    {
        var go = new GameObject(name) { tag = tag };
        go.transform.position = new Vector3(x, y, 0);
        if (radius > 0)
        {
            Collider2D collider = go.AddComponent<Collider2D>();
            collider.radius = radius;
            collider.isTrigger = trigger;
        }
        return go;
    }

    /// <summary>
    /// Built at the origin and then pulled out of the scene. Instantiate later copies it to the
    /// position it is given.
    /// </summary>
    static GameObject Prefab(string name, string tag = "Untagged", float radius = 0, bool trigger = false) =>
        Engine.Prefab(Make(name, 0, 0, tag, radius, trigger));

    /// <summary>
    /// SetParent keeps the world position. The child counts as active only while its parent is, so
    /// a panel's button is hidden along with the panel.
    /// </summary>
    static GameObject Child(string name, GameObject parent)
    {
        GameObject go = Make(name, 0, 0);
        go.transform.SetParent(parent.transform);
        return go;
    }

    /// <summary>
    /// Its Text stays empty until a script writes to it.
    /// </summary>
    static Text Hud(string name) => Make(name, 0, 0).AddComponent<Text>();

    // Fills an inspector field that the script keeps private.
    static void Set(object script, string field, object value) =>
        script.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(script, value);
}
