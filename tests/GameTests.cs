/*
 * Plays one game level through Host.Play, feeding it input words such as "click Start", "up 30",
 * "Fire1" or a bare number, then checks scene objects, Time.timeScale, PlayerPrefs, static shop
 * and pause state, and captured console output. The constructor gives each test a new save folder,
 * captures the console, clears both pause flags and opens the host, and Dispose removes the
 * folder. Find, Get and At look objects up by name on every call. Until repeats empty Host.Play
 * calls, and Near compares only x and y, within 0.1.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// The engine stand-in keeps its state in statics.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test plays the example's level with the host's own input words, from a fresh save folder.
public class GameTests : IDisposable
{
    /// <summary>
    /// xUnit builds a new instance for every test, so each test writes its save file into its own
    /// temporary folder.
    /// </summary>
    readonly string save = Directory.CreateTempSubdirectory().FullName;
    /// <summary>
    /// Sound cues reach the console, so the coin and cure tests search this text for lines such as
    /// "sound: coin".
    /// </summary>
    readonly StringWriter output = new StringWriter();

    public GameTests()
    {
        // Console.SetOut changes output for the whole process, which is only workable because test
        // parallelization is turned off.
        Console.SetOut(output);
        // Both pause flags are static, so a test that ends paused or in the shop would otherwise
        // leave them set for the next test.
        PanelPause.GameIsPaused = PanelShop.GameIsPaused = false;
        Host.Open(save);
    }

    /// <summary>
    /// The delete is recursive, so save files written during the test go with the folder.
    /// </summary>
    public void Dispose() => Directory.Delete(save, true);

    /// <summary>
    /// The lines run in the given order, each as a separate Host.Play call.
    /// </summary>
    static void Play(params string[] lines) => lines.ToList().ForEach(line => Host.Play(line));
    static GameObject Find(string name) => GameObject.Find(name);
    static T Get<T>(string name) where T : Component => Find(name).GetComponent<T>();
    static Vector3 At(string name) => Find(name).transform.position;
    /// <summary>
    /// The player is looked up again on every access, so after a level reload this returns the new
    /// Player; the death test keeps its own reference to tell the two apart.
    /// </summary>
    static Player Player => Get<Player>("Player");

    static void Until(Func<bool> done)
    {
        // The 3000-call cap ends the wait even if the condition never holds, so the test fails on
        // its following assertion instead of hanging.
        for (int i = 0; i < 3000 && !done(); i++) Host.Play("");
    }

    static void Near(float x, float y, Vector3 actual)
    {
        // The tolerance overload passes when the difference is at most 0.1. z is never compared.
        Assert.Equal(x, actual.x, 0.1);
        Assert.Equal(y, actual.y, 0.1);
    }

    [Fact]
    public void StartMenuOpensFrozenAndStartResumesClearingSavedKeysAndQuitEnds()
    {
        Assert.Equal(0, Time.timeScale);
        Assert.Equal("StartButton", EventSystem.current.currentSelectedGameObject.name);
        // Life is stored as 2 and the other keys as 1. The host is reopened so that the start menu
        // sees these keys.
        string[] keys = { "Life", "HCount", "Money1", "SCORE", "BulletSword" };
        foreach (string key in keys) PlayerPrefs.SetInt(key, key == "Life" ? 2 : 1);
        PlayerPrefs.Save();
        Host.Open(save);
        Assert.Null(Find("CureItem"));
        Play("click Start");
        Assert.Equal(1, Time.timeScale);
        Assert.Null(Find("StartPanel"));
        // GetInt returns the -1 default only for a missing key, so this shows that Start deleted
        // all five keys.
        Assert.All(keys, key => Assert.Equal(-1, PlayerPrefs.GetInt(key, -1)));
        Assert.NotNull(Find("CureItem"));
        Engine.Unload();
        // Right after Start these keys were all missing. So Life 1, HCount 2, Money1 0 and
        // BulletSword 0 are written once Engine.Unload runs.
        Assert.Equal((1, 2, 0, 0), (PlayerPrefs.GetInt("Life", -1), PlayerPrefs.GetInt("HCount", -1), PlayerPrefs.GetInt("Money1", -1), PlayerPrefs.GetInt("BulletSword", -1)));
        Host.Open(save);
        Play("click Quit");
        Assert.True(Engine.Stopped);
    }

    [Fact]
    public void AxesMoveThePlayerAndFire1SendsThePickedProjectileTheWayItLastMoved()
    {
        Play("click Start", "up 30");
        Near(0, 2.5f, At("Player"));
        Play("up right", "Fire1");
        GameObject arrow = Find("Arrow(Clone)");
        // Each component is 20 × cos 45° ≈ 14.14, so the arrow flies at speed 20 along the last
        // diagonal move.
        Near(14.14f, 14.14f, arrow.GetComponent<Rigidbody2D>().velocity);
        // Rotating the x axis to about (0.71, 0.71) means the sprite is turned 45° to face its
        // flight.
        Near(0.71f, 0.71f, arrow.transform.rotation * new Vector3(1, 0, 0));
        // After the first 20 the arrow still exists, and after the second 20 it is gone. This pins
        // its lifetime between those two points.
        Play("20");
        Assert.NotNull(Find("Arrow(Clone)"));
        Play("20");
        Assert.Null(Find("Arrow(Clone)"));
        // BulletNumber picks the projectile: 1 gives a Bolt, which flies at speed 15 along the
        // last move.
        Get<PlayerMovement>("Player").BulletNumber = 1;
        Play("left", "Fire1");
        Near(-15, 0, Find("Bolt(Clone)").GetComponent<Rigidbody2D>().velocity);
    }

    [Fact]
    public void PlayerLosesHealthHealsWithinItsMaximumAndAtZeroTheLevelLoadsAgain()
    {
        Play("click Start", "60", "right 40");
        // The player starts at 3 health, as the no-save Continue test shows. Walking right into
        // the level costs one point and leaves an Explosion.
        Assert.Equal(2, Player.health);
        Assert.NotNull(Find("Explosion(Clone)"));
        Player.Maxhealth = 4;
        Play("Health");
        Assert.Equal(4, Player.health);
        Assert.Equal(1, Player.HealthCount);
        Player.health = 1;
        // AddHP clamps: 1 + 5 = 6 is cut to Maxhealth 4.
        Player.AddHP(5);
        Assert.Equal(4, Player.health);
        Player.health = 1;
        Player.HealthCount = 0;
        // With HealthCount at 0 the Health input changes nothing.
        Play("Health");
        Assert.Equal(1, Player.health);

        Player dying = Player;
        // At (30, 5) the player keeps taking damage, so Until can wait for health to reach 0.
        dying.transform.position = new Vector3(30, 5, 0);
        Until(() => dying.health == 0);
        Assert.Equal("Game Over...", dying.text_Result.text);
        Assert.Equal("death", dying.GetComponent<Animator>().state);
        // After 170 more the same Player is still there, and 20 more replace it. This brackets the
        // delay before the level loads again.
        Play("170");
        Assert.Same(dying, Player);
        Play("20");
        Assert.NotSame(dying, Player);
        // The reloaded level opens on the frozen start menu, and HCount was saved as 0.
        Assert.Equal(0, Time.timeScale);
        Assert.Equal(0, PlayerPrefs.GetInt("HCount"));
    }

    [Fact]
    public void ContinueRestoresWhatSaveWroteAlsoInALaterRun()
    {
        Play("click Start", "up 20", "Cancel");
        Player.health = 2;
        Player.Maxhealth = 5;
        Vector3 saved = At("Player");
        // Cancel opened the pause menu whose Save button is pressed here. Reopening the host
        // afterwards makes Continue read the file as a later run would.
        Play("click Save");
        Host.Open(save);
        Play("click Continue");
        Assert.Null(Find("StartPanel"));
        Assert.Equal(1, Time.timeScale);
        Assert.Equal((2, 5), (Player.health, Player.Maxhealth));
        Near(saved.x, saved.y, At("Player"));
    }

    [Fact]
    public void ContinueWithNoSaveFileLeavesThePlayerAsItWas()
    {
        // With a fresh folder there is no save file, so LoadPlayer returns null and Continue keeps
        // the default 3 health at the origin.
        Assert.Null(SaveSystem.LoadPlayer());
        Play("click Continue");
        Assert.Null(Find("StartPanel"));
        Assert.Equal(3, Player.health);
        Near(0, 0, At("Player"));
    }

    [Fact]
    public void VisibleEnemiesCloseInHoldAndBackOffWhileOffScreenOnesStandStill()
    {
        Play("click Start", "100");
        Near(3, 0, At("Enemy1"));
        Near(12, 2, At("Enemy2"));
        Near(-174, 3, At("Boss"));
        Vector3 held = At("Enemy1");
        // At x 1 the player is 2 units from Enemy1, and Enemy1 does not move.
        Find("Player").transform.position = new Vector3(1, 0, 0);
        Play("");
        Assert.Equal(held, At("Enemy1"));
        // At x 2.5, only 0.5 away, Enemy1 moves away.
        Find("Player").transform.position = new Vector3(2.5f, 0, 0);
        Play("");
        Assert.True(At("Enemy1").x > held.x);
        // The Boss stayed at -174 while the player was far off. Once the player is at x -165 the
        // Boss moves toward it.
        Find("Player").transform.position = new Vector3(-165, 3, 0);
        Play("10");
        Assert.True(At("Boss").x > -174);
    }

    [Fact]
    public void EnemyHitsTakeHealthAndAFallenEnemyDropsACoinWorthItsWorth()
    {
        Play("click Start", "100", "Fire1");
        Until(() => Find("Spark(Clone)") != null);
        EnemyHealth enemy = Get<EnemyHealth>("Enemy1");
        // The first default shot lowers Enemy1's health to 2.
        Assert.Equal(2, enemy.health);
        enemy.health = 3;
        Vector3 at = At("Enemy1");
        Get<PlayerMovement>("Player").BulletNumber = 2;
        // BulletNumber 2 drops health 3 below zero with one hit. Enemy1 is removed and a Coin and
        // an Explosion appear where it stood.
        Play("Fire1", "10");
        Assert.Null(Find("Enemy1"));
        Near(at.x, at.y, At("Coin(Clone)"));
        Near(at.x, at.y, At("Explosion(Clone)"));
        // Each of the two hits left one Spark.
        Assert.Equal(2, Engine.Scene.Count(g => g.name == "Spark(Clone)"));
        Play("right 60");
        Assert.Null(Find("Coin(Clone)"));
        // Walking over the coin collects it, which adds 5 to the static money and logs the coin
        // sound.
        Assert.Equal(5, PanelShop.moneyAmount);
        Assert.Contains("sound: coin", output.ToString());
        // A FireBolt shows up within the next 230 and is gone within 100 after that.
        Play("230");
        Assert.NotNull(Find("FireBolt(Clone)"));
        Play("100");
        Assert.Null(Find("FireBolt(Clone)"));
    }

    [Fact]
    public void HitsCountOnlyAboveZeroAndABullet2CanTakeTheBossBelowZero()
    {
        Play("click Start", "60");
        EnemyHealth enemy = Get<EnemyHealth>("Enemy1");
        // With health already 0 the hit leaves it at 0, but Enemy1 is still removed.
        enemy.health = 0;
        Play("Fire1", "10");
        Assert.Equal(0, enemy.health);
        Assert.Null(Find("Enemy1"));
        Find("Player").transform.position = new Vector3(-168, 3, 0);
        BossHealth boss = Get<BossHealth>("Boss");
        // A Bolt hit takes the Boss from 2 to -1, three points. The slider reads 0 and the red
        // form spawns at the Boss position.
        boss.health = 2;
        Get<PlayerMovement>("Player").BulletNumber = 1;
        Play("left", "Fire1");
        Until(() => Find("Boss") == null);
        Assert.Equal(-1, boss.health);
        Assert.Equal(0, Get<Slider>("BossSlider").value);
        Near(-174, 3, At("BossRedForm(Clone)"));
    }

    [Fact]
    public void BossSliderFollowsHitsAndEachFormGivesWayAtZero()
    {
        Play("click Start");
        Slider slider = Get<Slider>("BossSlider");
        Assert.Equal((10, 10), (slider.maxValue, slider.value));
        Find("Player").transform.position = new Vector3(-168, 3, 0);
        Play("left", "Fire1", "20");
        // One arrow hit moves the slider from 10 to 9.
        Assert.Equal(9, slider.value);
        Get<BossHealth>("Boss").health = 1;
        Play("Fire1");
        Until(() => Find("Boss") == null);
        Near(-174, 3, At("BossRedForm(Clone)"));
        Play("40");
        // The red form brings its own slider, also out of 10, and one hit lowers it by one.
        Slider red = Get<Slider>("BossSliderRed");
        float before = red.value;
        Play("Fire1", "20");
        Assert.Equal((10, before - 1), (red.maxValue, red.value));
        Get<BossHealthRed>("BossRedForm(Clone)").health = 1;
        Play("Fire1");
        Until(() => Find("BossRedForm(Clone)") == null);
        // When the red form's health runs out it gives way to BossRed, one unit lower, at y 2.
        Near(-174, 2, At("BossRed(Clone)"));
    }

    [Fact]
    public void ShopSellsOnlyForEnoughMoneyAndKeepsTheBalance()
    {
        Play("click Start");
        PanelShop.moneyAmount = 10;
        // Walking down into the shop opens the panel and sets timeScale to 0.
        Play("down 60");
        Assert.NotNull(Find("ShopPanel"));
        Assert.Equal(0, Time.timeScale);
        // These three purchases spend exactly the 10 coins. The balance text shows the amount with
        // a leading space.
        Play("click Buy2", "click Buy", "click Buy3");
        Assert.Equal(1, Get<PlayerMovement>("Player").BulletNumber);
        Assert.Equal(3, Player.HealthCount);
        Assert.Equal(" 0", Get<Text>("BalanceText").text);
        // With no money, Buy leaves the balance at 0.
        Play("click Buy");
        Assert.Equal(0, PanelShop.moneyAmount);
        Play("click Close");
        Assert.Null(Find("ShopPanel"));
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void WeaponBalanceAndHealsSurviveASceneLoad()
    {
        Play("click Start");
        Get<PlayerMovement>("Player").BulletNumber = 2;
        PanelShop.moneyAmount = 7;
        Player.HealthCount = 4;
        // Zeroing the values after the first frame of the new scene shows that the next frame
        // reads them back from stored data.
        SceneManager.LoadScene("SampleScene 3");
        Play("");
        PanelShop.moneyAmount = Player.HealthCount = 0;
        Play("");
        Assert.Equal((2, 7, 4), (Get<PlayerMovement>("Player").BulletNumber, PanelShop.moneyAmount, Player.HealthCount));
    }

    [Fact]
    public void CancelPausesAndCancelOrResumeResumes()
    {
        Play("click Start", "Cancel");
        Assert.NotNull(Find("PausePanel"));
        Assert.Equal(0, Time.timeScale);
        Play("Cancel");
        Assert.Null(Find("PausePanel"));
        Assert.Equal(1, Time.timeScale);
        Play("Cancel", "click Resume");
        Assert.Null(Find("PausePanel"));
        Assert.Equal(1, Time.timeScale);
        Play("Cancel", "click Quit");
        Assert.True(Engine.Stopped);
    }

    [Fact]
    public void SpawnersFireOnTheirFramesAndTheSecondStartsTurningAtFrame500()
    {
        // The spawners fire before Start is clicked. The three NWay shots point along z with x
        // parts of about -0.26, 0 and 0.26, and they are parented to the NWay object.
        GameObject[] shots = Engine.Scene.Where(g => g.name == "EnemyProjectile(Clone)").ToArray();
        Assert.Equal(new[] { -0.26, 0, 0.26 }, shots.Select(s => Math.Round((s.transform.rotation * new Vector3(0, 0, 1)).x, 2)));
        Assert.All(shots, s => Assert.Same(Find("NWay").transform, s.transform.parent));
        Find("Player").transform.position = new Vector3(0, 20, 0);
        Play("59");
        GameObject missile = Find("EnemyBullet(Clone)");
        // sqrt(4.47² + 2.24²) ≈ 5, so this missile flies at speed 5, and the next one flies
        // straight along -x at the same speed.
        Near(-4.47f, 2.24f, missile.GetComponent<Rigidbody2D>().velocity);
        Play("40");
        GameObject missileB = Engine.Scene.Last(g => g.name == "EnemyBullet(Clone)");
        Assert.NotSame(missile, missileB);
        Near(-5, 0, missileB.GetComponent<Rigidbody2D>().velocity);
        Play("400");
        GameObject spawner = Find("MissileSpawnerB");
        // By now MissileSpawnerB has a Rotate component. It does not turn while the start menu
        // holds time at 0.
        Assert.NotNull(spawner.GetComponent<Rotate>());
        Vector3 up = spawner.transform.rotation * new Vector3(0, 1, 0);
        Play("20");
        Assert.Equal(up, spawner.transform.rotation * new Vector3(0, 1, 0));
        Play("click Start", "19");
        Vector3 turned = spawner.transform.rotation * new Vector3(0, 1, 0);
        // Both up vectors are unit length, so acos of their dot product is the angle between them.
        // After Start and 19 more it is 90° within 1°.
        Assert.Equal(90, Math.Acos(up.x * turned.x + up.y * turned.y + up.z * turned.z) * 180 / Math.PI, 1.0);
        Play("150");
        // The two missiles are removed at different times. The first goes between 150 and 170
        // later, and the second after about 400 more.
        Assert.Contains(missile, Engine.Scene);
        Play("20");
        Assert.DoesNotContain(missile, Engine.Scene);
        Play("380");
        Assert.Contains(missileB, Engine.Scene);
        Play("40");
        Assert.DoesNotContain(missileB, Engine.Scene);
    }

    [Fact]
    public void EnemyProjectilesVanishAtTheirTargetOrOnWhatTheyHit()
    {
        Play("click Start", "100");
        Assert.DoesNotContain(Engine.Scene, g => g.name == "EnemyBullet(Clone)" && g.transform.position.y < 5);
        Find("Player").transform.position = new Vector3(-20, 0, 0);
        Vector3 last = default;
        // The loop follows the single projectile with the player out of the way, and keeps the
        // last position seen before it vanished.
        for (int i = 0; i < 3000 && Find("EnemyProjectile(Clone)") is GameObject p; i++)
        {
            last = p.transform.position;
            Play("");
        }
        // The projectile ends at the origin without an Explosion, so reaching its target only
        // removes it.
        Near(0, 0, last);
        Assert.Null(Find("EnemyProjectile(Clone)"));
        Assert.Null(Find("Explosion(Clone)"));

        Host.Open(save);
        // Health 10 gives room to measure the hit: 10 → 7 means an NWay projectile costs 3.
        Player.health = 10;
        Find("Player").transform.position = new Vector3(15, -10, 0);
        Play("click Start");
        Until(() => Find("EnemyProjectile(Clone)") == null);
        Assert.Equal(7, Player.health);
        Near(15, -10, At("Explosion(Clone)"));
        Play("300");
        Find("Player").transform.position = new Vector3(30, 5, 0);
        // At (30, 5) one point is lost with an Explosion there. No EnemyBullet is left within 1
        // unit of the player, so the bullet that hit is gone.
        Until(() => Player.health == 6);
        Near(30, 5, At("Explosion(Clone)"));
        Assert.DoesNotContain(Engine.Scene, g => g.name == "EnemyBullet(Clone)" && Vector2.Distance(g.transform.position, At("Player")) < 1);
    }

    [Fact]
    public void CureItemSetsLifeToTwoAndStaysHiddenOnceSaved()
    {
        Play("click Start", "left 70");
        // Picking up the CureItem while walking left sets health and Maxhealth to 4 and logs the
        // cure sound.
        Assert.Equal((4, 4), (Player.health, Player.Maxhealth));
        Assert.Contains("sound: cure", output.ToString());
        Assert.Null(Find("CureItem"));
        SceneManager.LoadScene("SampleScene");
        Play("");
        // After the reload Life is stored as 2, and the CureItem does not appear again.
        Assert.Equal(2, PlayerPrefs.GetInt("Life"));
        Play("");
        Assert.Null(Find("CureItem"));
    }

    [Fact]
    public void GuardBubbleShowsOnlyWhileThePlayerIsInside()
    {
        Play("click Start", "up 50");
        // The Bubble exists only while the player stays inside the area reached by moving up.
        Assert.NotNull(Find("Bubble"));
        Play("down 50");
        Assert.Null(Find("Bubble"));
    }

    [Fact]
    public void CameraFollowsThePlayerAtItsDepth()
    {
        Play("click Start", "up right 30");
        Vector3 player = At("Player"), camera = At("Main Camera");
        // The camera takes the player's x and y each frame and keeps z at -10.
        Assert.Equal((player.x, player.y, -10f), (camera.x, camera.y, camera.z));
    }

    [Fact]
    public void EffectsRemoveThemselvesAfterTheirTime()
    {
        Play("click Start", "60", "Fire1");
        Until(() => Find("Spark(Clone)") != null);
        // The Spark still exists 25 after it appears and is gone 10 later. The Explosion from the
        // walk disappears between 200 and 250 afterwards.
        Play("25");
        Assert.NotNull(Find("Spark(Clone)"));
        Play("10");
        Assert.Null(Find("Spark(Clone)"));
        Play("right 40");
        Play("200");
        Assert.NotNull(Find("Explosion(Clone)"));
        Play("50");
        Assert.Null(Find("Explosion(Clone)"));
    }
}
