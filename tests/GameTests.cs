/*
 * Drives the whole game headlessly: each test boots it through Host on a new temp folder, feeds it
 * text commands and single engine frames, then checks labels, object states, the save file and
 * console output. Console output goes into a per-test StringWriter, so ad and leaderboard lines
 * printed by the stubbed services can be asserted. Start writes gameData.dat before starting the
 * host. Play also enters the level and cancels the spawner's invokes, so tests place pooled items
 * themselves. Game state is static, so tests run one at a time.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts the game through the host on its own data folder and plays it with the
/// host's commands, then reads what the game shows, prints or saves.
/// </summary>
public class GameTests
{
    /// <summary>
    /// xUnit builds one instance per test, so each test saves into its own fresh folder.
    /// </summary>
    private readonly string _folder = Directory.CreateTempSubdirectory().FullName;
    private readonly StringWriter _out = new StringWriter();

    /// <summary>
    /// Console.SetOut is process-wide. The stub Debug.Log writes to Console, so _out collects this
    /// test's ad, score and log lines.
    /// </summary>
    public GameTests() { Console.SetOut(_out); }

    /// <summary>Starts at the title on a save file (gameManager keeps its values across tests).</summary>
    private void Start(string save = "{}")
    {
        File.WriteAllText(Path.Combine(_folder, "gameData.dat"), save);
        Host.Start(_folder);
    }

    /// <summary>Starts the level with the spawner stopped, and waits out the intro.</summary>
    private void Play(string save = "{}")
    {
        Start(save);
        Run("click TitleHUD LvlPlay_Click 1", "wait 0.1");
        // Stops the spawner's invoked calls so no random items enter the run. The spawner test
        // enters the level itself to keep them.
        levelManager.instance.spawner.CancelInvoke();
        Run("wait 3.6");
    }

    private static void Run(params string[] commands) { foreach (string c in commands) Host.Run(c); }

    private static bool Until(Func<bool> condition, float seconds)
    {
        // Steps at most seconds×60 frames and stops as soon as the condition holds; for example,
        // seconds 2 allows up to 120 frames.
        for (int i = 0; i < seconds * 60 && !condition(); i++)
            Engine.Frame();
        // Checked again after the loop so a hit on the last frame counts. An expected false proves
        // nothing happened within the window.
        return condition();
    }

    private static GameObject Find(string name) { return Engine.objects.First(o => o.name == name); }
    private static Text Label(string name) { return Find(name).GetComponent<Text>(); }
    private static playerController Player { get { return levelManager.instance.plyr; } }

    private static void PlaceAhead(string name, float ahead = 2)
    {
        // Same height as the player, ahead units to its right, and enabled only after it has been
        // placed.
        Find(name).transform.position = Player.transform.position + Vector3.right * ahead;
        Find(name).SetActive(true);
    }

    [Fact]
    public void TitleShowsRecordsFromSaveFileAndFadesTheSky()
    {
        Start("{\"speed\":70,\"points\":12,\"distance\":340,\"dstry\":3,\"totalPoints\":50,\"totalDistance\":900,\"totalDstry\":8}");
        // Read before any frame runs, so the later compare shows the sky colour changed within a
        // second.
        Color sky = Find("Sky").GetComponent<SpriteRenderer>().color;
        Run("wait 1");

        Assert.Equal(new[] { "70", "12", "340m", "3", "50", "900m", "8" },
            new[] { "BestSpeed", "BestPoints", "BestDistance", "BestDestroyed", "TotalPoints", "TotalDistance", "TotalDestroyed" }.Select(n => Label(n).text));
        Assert.Contains("in", Find("MainMenu").GetComponent<Animator>().triggers);
        Assert.NotEqual(sky, Find("Sky").GetComponent<SpriteRenderer>().color);
    }

    [Fact]
    public void MenuOpensAndBackLeavesSubmenuOrQuitsFromMainMenu()
    {
        Start();
        // Escape in a submenu must play its out animation rather than quit; the short wait gives
        // the key a frame.
        Run("click TitleHUD ShowMenu Stats", "key Escape", "wait 0.1");
        Assert.Contains("in", Find("Stats").GetComponent<Animator>().triggers);
        Assert.Contains("out", Find("Stats").GetComponent<Animator>().triggers);
        Assert.False(Application.hasQuit);

        Run("click TitleHUD ShowMenu MainMenu", "click TitleHUD BackBtn_Click");
        Assert.True(Application.hasQuit);
    }

    [Fact]
    public void SoundSettingsAreSavedAndRestoredAndOnlyANegativeLevelIsOff()
    {
        Start();
        Run("click SoundSettings SetSFXVol false");
        // Reads the private audioMixer field by reflection. Turning SFX off must set SFXVol to
        // -80.
        AudioMixer mixer = (AudioMixer)typeof(audioMix).GetField("audioMixer", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(Find("SoundSettings").GetComponent<audioMix>());
        Assert.True(mixer.GetFloat("SFXVol", out float level) && level == -80);
        Assert.True(Find("SFXOff").activeSelf);
        Assert.False(Find("SFXOn").activeSelf);

        // A second start on the same folder must restore SFX off into the toggle and icons, while
        // music stays on.
        Host.Start(_folder);
        Run("wait 0.1");
        Assert.False(Find("SFXToggle").GetComponent<Toggle>().isOn);
        Assert.True(Find("SFXOff").activeSelf);
        Assert.True(Find("MusicToggle").GetComponent<Toggle>().isOn);

        // A stored level of 3 must read as on.
        PlayerPrefs.SetFloat("SFX", 3);
        Host.Start(_folder);
        Run("wait 0.1");
        Assert.True(Find("SFXToggle").GetComponent<Toggle>().isOn);
    }

    [Fact]
    public void LevelRunGrowsDistanceAndSpeedWhileCameraAndBackgroundFollow()
    {
        Play();
        Assert.Equal("50", Label("SpeedText").text);
        // Speed rises from 50 to 55 within 6 seconds, and the label is scaled up while it changes.
        Assert.True(Until(() => Label("SpeedText").text == "55", 6));
        Assert.True(Label("SpeedText").transform.localScale.x > 1);

        Run("wait 1");
        Assert.True(float.Parse(Label("DistanceText").text) > 50);
        Assert.Equal(Player.transform.position.x + levelManager.instance.cam._lookAheadX, Camera.main.transform.position.x, 2);
        Assert.Equal(60, Find("Ground0").transform.position.x, 2);
        Assert.False(Label("SpeedText").GetComponent<textFX>().enabled);
        Assert.Equal(1, Label("SpeedText").transform.localScale.x);
    }

    [Fact]
    public void SpeedTwentyZoomsOutAndDroppingUnderTwentyZoomsBackIn()
    {
        Play();
        Player.isSpeed = 19;
        Assert.True(Until(() => Camera.main.orthographicSize >= 6, 9));

        // With one life left, the kill must bring speed under 20 and the zoom back to size 5 or
        // less.
        levelManager.instance.lives = 1;
        levelManager.instance.KillPlyr();
        Assert.True(Until(() => Player.isSpeed < 20 && Camera.main.orthographicSize <= 5, 20));
    }

    [Fact]
    public void SpawnerPlacesItemsPastTheRightEdgeOnlyOverGround()
    {
        Start();
        Run("click TitleHUD LvlPlay_Click 1", "wait 0.1");
        GameObject[] pool = { Find("Spike"), Find("Wall"), Find("InvcSwitch"), Find("DsrptSwitch") };
        // With the ground off its layer, no pooled item may appear for 3 seconds. Restoring
        // Scenes.GroundLayer must then let one appear.
        foreach (int i in new[] { 0, 1, 2 }) Find("Ground" + i).layer = 0;
        Assert.False(Until(() => pool.Any(o => o.activeSelf), 3));

        foreach (int i in new[] { 0, 1, 2 }) Find("Ground" + i).layer = Scenes.GroundLayer;
        Assert.True(Until(() => pool.Any(o => o.activeSelf), 3));
        Vector3 item = pool.First(o => o.activeSelf).transform.position;
        // The spawned item must sit more than 8.8 units right of the camera centre, at one of
        // three fixed heights within 0.01.
        Assert.True(item.x > Camera.main.transform.position.x + 8.8f);
        Assert.Contains(new[] { 0.28f, -2.22f, -4.72f }, h => Math.Abs(h - item.y) < 0.01f);
    }

    [Fact]
    public void ColourBlocksAddPointsWithFloatingTextAndSparkleCountsTenfold()
    {
        Play();
        Assert.True(Until(() => !Find("RedBlock").activeSelf, 3));
        Text popup = Engine.objects.Select(o => o.GetComponent<Text>()).First(t => t != null && t.gameObject.activeSelf && t.text == "+1");
        Assert.Equal(Color.red, popup.color);
        float y = popup.transform.position.y;
        // The 21 points are red's 1 plus 20 from the sparkle block.
        Assert.True(Until(() => !Find("SparkleBlock").activeSelf, 3));
        Assert.Equal(21, levelManager.instance.points);
        Assert.True(popup.transform.position.y > y);
        Assert.True(Until(() => !popup.gameObject.activeSelf, 1.2f));

        // With every pooled popup busy the points still count.
        for (int i = 0; i < 7; i++) levelManager.instance.AddBlocks(1, Color.black);
        Assert.Equal(28, levelManager.instance.points);
        Assert.Equal("28", Label("PointsText").text);
    }

    [Fact]
    public void ObstacleHintShowsOnTheFirstTwoEnablesOnly()
    {
        Play();
        // Each pass enables the spike, reads Hint at once and disables the spike again, so three
        // separate enables are counted.
        bool[] shown = Enumerable.Range(0, 3).Select(_ =>
        {
            PlaceAhead("Spike", 30);
            bool hint = Find("Hint").activeSelf;
            Find("Spike").SetActive(false);
            return hint;
        }).ToArray();
        Assert.Equal(new[] { true, true, false }, shown);
    }

    [Fact]
    public void InvinciblePlayerSmashesObstacleElseIsKilled()
    {
        Play();
        // While invincible, the player must smash a spike 2 ahead within a second, giving 100
        // points, one destroyed and SpikeFX playing.
        Player.AddInvc(1);
        PlaceAhead("Spike");
        Assert.True(Until(() => !Find("Spike").activeSelf, 1));
        Assert.Equal(100, levelManager.instance.points);
        Assert.Equal(1, levelManager.instance.dstry);
        Assert.True(Find("SpikeFX").GetComponent<ParticleSystem>().isPlaying);

        // A second later the wall must kill the player, shown by the ad menu.
        Run("wait 1");
        PlaceAhead("Wall");
        Assert.True(Until(() => Find("AdMenu").activeSelf, 1));
    }

    [Fact]
    public void SwitchesGiveInvincibilityAndShockWaveForTheirDuration()
    {
        Play();
        PlaceAhead("InvcSwitch");
        Assert.True(Until(() => Player.isInvc, 1));
        Assert.True(Find("InvcSwitchText").activeSelf);
        // Invincibility must outlast 4.5 seconds and end within the next second, so it runs
        // between 4.5 and 5.5 seconds.
        Assert.False(Until(() => !Player.isInvc, 4.5f));
        Assert.True(Until(() => !Player.isInvc, 1));

        PlaceAhead("DsrptSwitch");
        // Three seconds into the shock wave, a wall 9 ahead must be gone within 0.1 seconds. Two
        // seconds later, a new wall must reach the player.
        Assert.True(Until(() => !Find("DsrptSwitch").activeSelf, 1));
        Run("wait 3");
        PlaceAhead("Wall", 9);
        Run("wait 0.1");
        Assert.False(Find("Wall").activeSelf);
        Run("wait 2");
        PlaceAhead("Wall", 9);
        Assert.True(Until(() => Find("AdMenu").activeSelf, 2));
    }

    [Fact]
    public void HitAtNoLivesThenRewardRevivesWithTimeBackAndSpeedFloor()
    {
        Play();
        // Starting at 16 lets the revive check show speed raised to the 50 floor.
        Player.moveSpeed = Player.isSpeed = 16;
        PlaceAhead("Wall");
        Assert.True(Until(() => Find("AdMenu").activeSelf, 1));
        Assert.Equal(0, Time.timeScale);
        Assert.False(Find("Wall").activeSelf);

        // Pause and resume on the ad menu must leave time stopped. The stub Show then reports
        // Finished straight away.
        Run("key Escape", "wait 0.1", "key Escape", "wait 0.1", "click LevelManager BtnAdReward_Click");
        Assert.Contains("Ad shown: rewardedVideo", _out.ToString());
        Assert.True(Until(() => Time.timeScale == 1, 1.2f));
        Assert.True(Until(() => !Player.GetComponent<SpriteRenderer>().enabled, 0.5f));
        float x = Player.transform.position.x;
        Run("wait 2");
        Assert.Equal("50", Label("SpeedText").text);
        // The player runs over 10 units in 2 seconds and lives stay at 0, so the reward revives
        // without adding a life.
        Assert.True(Player.transform.position.x > x + 10);
        Assert.Equal(0, levelManager.instance.lives);

        // Paused while time ramps back, the game stands still and resumes at the whole scale.
        levelManager.instance.lives = 1;
        levelManager.instance.KillPlyr();
        Run("wait 0.5", "key Escape", "wait 1");
        Assert.Equal(0, Time.timeScale);
        Run("key Escape", "wait 0.1");
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void HitAtNoLivesThenRejectShowsInterstitialAndDies()
    {
        Play();
        levelManager.instance.KillPlyr();
        // Paused and resumed on the ad menu, time stays stopped until the menu is answered.
        Run("key Escape", "wait 0.1", "key Escape", "wait 0.1");
        Assert.Equal(0, Time.timeScale);
        Run("click LevelManager BtnAdReject_Click");
        // The match is case-sensitive and needs "video" right after the colon, so rewardedVideo
        // lines do not count; two interstitial shows are expected.
        Assert.Equal(2, Regex.Matches(_out.ToString(), "Ad shown: video").Count);
        Assert.False(Player.gameObject.activeSelf);
        Assert.True(Find("DeathFX").GetComponent<ParticleSystem>().isPlaying);
        // Together these pin the finish menu's delay between 2.9 and 3.1 seconds.
        Assert.False(Until(() => Find("FinishMenu").activeSelf, 2.9f));
        Assert.True(Until(() => Find("FinishMenu").activeSelf, 0.2f));
    }

    [Fact]
    public void LevelClearSavesPostsAndShowsBestsInRed()
    {
        // The saved best of 1000 points beats this run, but the best distance of 5 does not, so
        // only the distance label turns red.
        Play("{\"points\":1000,\"distance\":5,\"totalPoints\":7,\"totalDistance\":10}");
        Until(() => !Find("RedBlock").activeSelf, 3);
        levelManager.instance.lives = -1;
        levelManager.instance.KillPlyr();
        Run("wait 3.1");

        int dist = Mathf.RoundToInt(levelManager.instance.distTravel);
        string save = File.ReadAllText(Path.Combine(_folder, "gameData.dat"));
        // Bests become 1000 and this run's rounded distance. Totals add the run: points 7 + 1 = 8
        // from the red block, and distance 10 + dist.
        Assert.Contains("\"points\":1000,\"distance\":" + dist + ",", save);
        Assert.Contains("\"totalPoints\":8,\"totalDistance\":" + (10 + dist) + ",", save);
        // The leaderboard gets the distance cut by the int cast, while the save and label round
        // it, so 123.6 reports 123 but saves 124.
        Assert.Contains("ReportScore " + (int)levelManager.instance.distTravel + " to LEADERBOARD_DISTANCE_ID", _out.ToString());
        Assert.Equal(dist + "m", Label("RunDistance").text);
        Assert.Equal(Color.red, Label("RunDistance").color);
        Assert.Equal(Color.white, Label("RunPoints").color);
        Assert.Equal("1000", Label("BestPoints").text);
    }

    [Fact]
    public void PauseResumeRestartAndBackToTitle()
    {
        Play();
        Run("click LevelManager BtnPause_Click");
        Assert.True(Find("PauseMenu").activeSelf);
        Assert.Equal(0, Time.timeScale);
        Run("key Escape", "wait 0.1");
        Assert.False(Find("PauseMenu").activeSelf);
        Assert.Equal(1, Time.timeScale);

        Until(() => levelManager.instance.points > 0, 3);
        levelManager first = levelManager.instance;
        // Reset must load a new levelManager in scene 1 within 1.2 seconds, with points back to 0
        // and time running.
        Run("key Escape", "wait 0.1", "click LevelManager BtnReset_Click", "wait 1.2");
        Assert.NotSame(first, levelManager.instance);
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
        Assert.Equal(0, levelManager.instance.points);
        Assert.Equal(1, Time.timeScale);

        levelManager.instance.lives = -1;
        levelManager.instance.KillPlyr();
        Run("wait 3.1", "key Escape", "wait 0.1");
        Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
        Assert.True(Find("TitleHUD").activeSelf);
    }

    [Fact]
    public void AchievementsForTimesPlayedAndEachDistanceOnce()
    {
        Play();
        for (int i = 0; i < 4; i++)
            Run("click LevelManager BtnEnd_Click", "wait 0.1", "click TitleHUD LvlPlay_Click 1", "wait 0.1");
        Player.transform.position += Vector3.right * 1500;
        Run("wait 0.5");

        string log = _out.ToString();
        foreach (string id in new[] { "PLAYED_1", "PLAYED_5", "DIST_500", "DIST_1000" })
            Assert.Single(Regex.Matches(log, "ReportProgress ACHIEVEMENT_" + id + "_ID"));
        Assert.DoesNotMatch("PLAYED_50_|DIST_2000", log);
    }

    [Fact]
    public void SaveFileKeepsBestsAddsTotalsAndABrokenFileChangesNothing()
    {
        Start("{\"points\":50,\"totalPoints\":100}");
        // 30 is below the best of 50, so the best stays 50 while the total becomes 100 + 30 = 130.
        gameManager.instance.AddPoints(30);
        gameManager.instance.SaveData();
        gameManager.instance.LoadData();
        Assert.Equal(50, gameManager.instance.bestPoints);
        Assert.Equal(130, gameManager.instance.totalPoints);

        // An unreadable save must change nothing. gameManager keeps its values across host starts,
        // so the labels still read 50 and 130.
        File.WriteAllText(Path.Combine(_folder, "gameData.dat"), "{broken");
        Host.Start(_folder);
        Assert.Equal("50", Label("BestPoints").text);
        Assert.Equal("130", Label("TotalPoints").text);
    }

    [Fact]
    public void AnimationEventHidesItsObjectAndMenuFillsItsAnchors()
    {
        Start();
        Assert.Equal(0, Find("Stats").GetComponent<RectTransform>().offsetMax.x);
        // DeactivateObject, the method an animation event calls, must hide Stats.
        Run("click Stats DeactivateObject");
        Assert.False(Find("Stats").activeSelf);
    }
}
