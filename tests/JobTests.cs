/*
 * Plays each part of the game through Program's scene builders and command strings, and checks the
 * active scene, which objects are shown, their texts and the saved PlayerPrefs. The constructor
 * resets the static engine and game state that one test could leave for the next, and captures
 * console output. Each test then loads a scene with Program.Load, drives it with Play and reads
 * results back through the lookup helpers. Timers are checked with a wait just short of the
 * expected time and another just past it, since a wait runs round(seconds / 0.02) frames.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// The engine's state is static, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each job of the game played through the start's scenes and commands.</summary>
public class JobTests {
    /// <summary>
    /// Receives every line that the engine and the ad calls print, such as the sound, url and quit
    /// lines, so tests can assert on them.
    /// </summary>
    readonly StringWriter output = new StringWriter();

    public JobTests() {
        Console.SetOut(output);
        // Clears Engine.Prefs so every GetInt starts at 0, the fresh start that the shop and track
        // tests expect.
        PlayerPrefs.DeleteAll();
        // A help screen sets timeScale to 0; left there, Frame would add no game time and Invoke
        // timers in later tests would never fall due.
        Time.timeScale = 1;
        // The slip value is static; left at 0.8, it would keep scoring drift in the next test.
        RCC_WheelCollider.wheelSlipAmountSideways = 0;
        // Builders are stored by name in Engine.Scenes, so registering them again overwrites the
        // earlier entries.
        Program.Scenes();
    }

    /// <summary>
    /// Each command except wait runs one frame after it, so a scene load started by a click has
    /// already happened when Play returns.
    /// </summary>
    static void Play(params string[] commands) {
        foreach (var command in commands) Program.Command(command);
    }

    /// <summary>
    /// Engine.Objects is static and kept objects outlive loads, so names can repeat; Last takes the
    /// most recently made match and throws when there is none.
    /// </summary>
    static GameObject Find(string name) => Engine.Objects.Last(o => o.name == name);
    static bool Shown(string name) => Find(name).activeInHierarchy;
    static string TextOf(string name) => Find(name).GetComponent<Text>().text;
    static string Scene => SceneManager.GetActiveScene().name;
    /// <summary>
    /// Same rule as Find, for the newest object that holds a component of type T.
    /// </summary>
    static T Get<T>() => Engine.Objects.Select(o => o.GetComponent<T>()).Last(c => c != null);

    [Fact]
    public void MainMenu_BannerQuitDialogLinksAndPlay() {
        Program.Load("MainMenu");
        // Escape is seen by GetKeyDown only in the frame after the command, and the test expects
        // it to open the quit dialog.
        Play("click OnBtnClick", "key Escape");
        Assert.True(Shown("queit"));
        Play("click OnCancelBtn");
        Assert.False(Shown("queit"));
        // After this sequence the dialog is expected shown again, and OnExitOk prints quit and
        // sets Engine.Quit.
        Play("click OnExitBtn", "click OnMoreBtn", "click OnRateUsBtn", "click OnFaceBookBtn", "click OnExitOk");
        Assert.True(Shown("queit"));
        Assert.True(Engine.Quit);
        // Engine.Quit is static and only Main reads it, so it is cleared here for the tests that
        // follow.
        Engine.Quit = false;
        // Contains on the array compares whole lines, so each expected line must be printed
        // exactly as written, not as part of a longer line.
        var lines = output.ToString().Split(Environment.NewLine);
        foreach (var line in new[] { "ad ShowBanner", "sound btnClick", "url https://store.invalid/more-games", "url https://store.invalid/rate-us", "url fb://page/1000000000000000", "quit" })
            Assert.Contains(line, lines);
        Play("click OnPlayBtn");
        Assert.Equal("Shop", Scene);
    }

    [Fact]
    public void MenuObject_SurvivesTheMenusOnly() {
        Program.Load("MainMenu");
        var menu = Engine.Objects.Last(o => o.GetComponent<DoNotDestroyMe>() != null);
        Program.Load("Shop");
        Program.Load("MainMenu");
        // Going back to the menu must leave the very same kept object and only one of it, not a
        // second copy from the new build.
        Assert.Same(menu, Engine.Objects.Single(o => o.GetComponent<DoNotDestroyMe>() != null));
        Program.Load("Environment");
        Assert.Contains(menu, Engine.Objects);
        Program.Load("Loading");
        // Program.Load already ran one frame; the test expects the kept object to be gone after
        // one more.
        Play("wait 0.02");
        Assert.DoesNotContain(menu, Engine.Objects);
    }

    [Fact]
    public void Shop_FreshStartArrowsPurchaseAndNext() {
        Program.Load("Shop");
        Play("click OnLeftArrow");
        // With no prefs the shop shows 1200 cash, and left from the first car wraps round to car4.
        Assert.Equal("Cash $ 1200", TextOf("cash"));
        Assert.True(Shown("car4") && Shown("car4Status") && !Shown("car1") && !Shown("rightArrow"));
        Assert.Equal("$2500", TextOf("price"));
        // Click calls the method on the behaviour rather than on the button object, so the hidden
        // right arrow still runs; on the last car it is expected to change nothing.
        Play("click OnRightArrow");
        Assert.True(Shown("car4"));
        Play("click OnLeftArrow", "click OnLeftArrow");
        Assert.True(Shown("car2") && Shown("car2Status") && !Shown("car3Status") && !Shown("car4Status"));
        // Car1 costs 1000, so 1200 - 1000 leaves the 200 checked below.
        Play("click OnLeftArrow", "click OnPurchasedBtn");
        Assert.Equal(200, PlayerPrefs.GetInt("TotalCash"));
        Assert.Equal(1, PlayerPrefs.GetInt("Car1Lock"));
        Assert.True(Shown("nextBtn") && Shown("car1Status") && !Shown("car2Status"));
        Play("click OnNextBtn");
        Assert.Equal(1, PlayerPrefs.GetInt("PlayerCar"));
        Assert.Equal("Environment", Scene);
    }

    [Fact]
    public void Shop_PricesAreTakenAndShortCashIsRefused() {
        Program.Load("Shop");
        Play("click OnRightArrow", "click OnPurchasedBtn");
        Assert.True(Shown("insufBlnc") && !Shown("purchaseBtn"));
        Assert.Equal(0, PlayerPrefs.GetInt("Car2Lock"));
        Play("click OnLeftArrow");
        Assert.False(Shown("insufBlnc"));
        PlayerPrefs.SetInt("TotalCash", 7000);
        // Prices run 1000, 1500, 2000 and 2500: 7000 - 1000 = 6000, - 1500 = 4500, - 2000 = 2500,
        // - 2500 = 0, so 7000 buys exactly every car.
        foreach (var (price, cash) in new[] { ("$1000", 6000), ("$1500", 4500), ("$2000", 2500), ("$2500", 0) }) {
            Assert.Equal(price, TextOf("price"));
            Play("click OnPurchasedBtn", "click OnRightArrow");
            Assert.Equal(cash, PlayerPrefs.GetInt("TotalCash"));
        }
        Assert.Equal(1, PlayerPrefs.GetInt("Car4Lock"));
        Assert.Equal("Cash $ 0", TextOf("cash"));
        Play("key Escape");
        Assert.Equal("MainMenu", Scene);
    }

    [Fact]
    public void TrackSelect_LockedTracksDoNothingAndTrainingLoads() {
        PlayerPrefs.SetInt("LevelDesert", 1);
        Program.Load("Environment");
        Assert.True(Shown("freeTrkLockImg") && !Shown("freeTrkUnlockImg"));
        Assert.True(Shown("desertTrkUnlockImg") && !Shown("desertTrkLockImg"));
        // Free and City have no unlock prefs set, so clicking them must not leave the scene.
        Play("click OnFreeTrack", "click OnCityTrack");
        Assert.Equal("Environment", Scene);
        Play("click OnTrainingTrack");
        // The choice is held in a static field, which survives the load into Loading.
        Assert.Equal("Training", LevelManager.levelSelect);
        Assert.Equal("Loading", Scene);
        Program.Load("Environment");
        Play("key Escape");
        Assert.Equal("Shop", Scene);
    }

    [Fact]
    public void Loading_LoadsTheChosenTrackAfterSevenSeconds() {
        PlayerPrefs.SetInt("LevelDesert", 1);
        Program.Load("Environment");
        // The click's frame loads Loading, then 345 frames reach 6.9 s and 10 more reach 7.1 s,
        // bracketing the 7 s wait.
        Play("click OnDesertTrack", "wait 6.9");
        Assert.Equal("Loading", Scene);
        Play("wait 0.2");
        Assert.Equal("Desert", Scene);
    }

    [Fact]
    public void Track_ShowsTheSavedCarAndCompletesThreeSecondsAfterBothGoals() {
        PlayerPrefs.SetInt("PlayerCar", 3);
        PlayerPrefs.SetInt("TotalCash", 500);
        PlayerPrefs.SetInt("CurrentCash", 70);
        Program.Load("Training");
        Assert.Equal(new[] { false, false, true, false }, new[] { "car1", "car2", "car3", "car4" }.Select(Shown));
        Assert.Equal(0, PlayerPrefs.GetInt("CurrentCash"));
        // The slip command's frame plus 75 frames of wait give 76 sliding frames, past the 300
        // milestone in the drift test; slip 0 then stops scoring.
        Play("slip 0.8", "wait 1.5", "slip 0");
        // Touch reaches the first active coin and a collected coin hides, so each trigger collects
        // a different one of the 25 coins, at 100 cash each.
        for (int i = 0; i < 5; i++) Play("trigger CoinCollection Player");
        Play("wait 2.9");
        Assert.False(Shown("LevelCompleteScrn"));
        Play("wait 0.2");
        Assert.True(Shown("LevelCompleteScrn"));
        Assert.Equal(1, PlayerPrefs.GetInt("LevelFree"));
        // 500 was saved before the run and 500 was earned, giving 1000; drift goes from 0 to 300.
        Assert.Equal(("500", "1000", "0", "300"), (TextOf("preCash"), TextOf("totalCash"), TextOf("preDrift"), TextOf("totalDrift")));
        Assert.Equal(1000, PlayerPrefs.GetInt("TotalCash"));
    }

    [Theory]
    [InlineData("Training", 200, 401)]
    [InlineData("Free", 400, 901)]
    [InlineData("Desert", 600, 1401)]
    [InlineData("City", 800, 1901)]
    public void Track_EachLevelHasItsOwnGoal(string track, int drift, int cash) {
        Program.Load(track);
        // Each pair keeps one value a step below its goal; for Training, 199 drift with 401 cash
        // and 200 drift with 400 cash must not complete.
        foreach (var (d, c) in new[] { (drift - 1, cash), (drift, cash - 1) }) {
            PlayerPrefs.SetInt("CurrentDrift", d);
            PlayerPrefs.SetInt("CurrentCash", c);
            Play("wait 0.02");
            Assert.False(Get<GameManager>().onceLevelComplete);
        }
        // CurrentDrift still holds the goal from the second pair, so raising cash alone meets
        // both.
        PlayerPrefs.SetInt("CurrentCash", cash);
        Play("wait 0.02");
        Assert.True(Get<GameManager>().onceLevelComplete);
        Play("wait 3");
        Assert.True(Shown("LevelCompleteScrn"));
    }

    [Fact]
    public void Track_PauseHoldsTheCompleteAndFailTimers() {
        Program.Load("Free");
        PlayerPrefs.SetInt("CurrentDrift", 400);
        PlayerPrefs.SetInt("CurrentCash", 901);
        // Leaving the Terrain destroys the car, which starts the fail timer beside the complete
        // timer.
        Play("leave DamageManager Terrain", "click OnPauseBtn", "wait 5");
        // Invoke timers fall due by game time, which Frame advances by FrameTime times
        // Time.timeScale; the test expects neither 3 s screen after 5 s paused.
        Assert.True(Shown("PauseScrn"));
        Assert.False(Shown("LevelCompleteScrn") || Shown("LevelFailScrn"));
        Play("click OnResumeBtn", "wait 3");
        Assert.True(Shown("LevelCompleteScrn") && Shown("LevelFailScrn") && !Shown("PauseScrn"));
        Assert.Equal(1, PlayerPrefs.GetInt("LevelDesert"));
    }

    [Fact]
    public void Track_HelpStartUpRestartNextAndHome() {
        Program.Load("Free");
        Play("click OnHelpBtn");
        Assert.True(Shown("BG"));
        // The test expects Home to set the time scale back to 1 at its end.
        Assert.Equal(0, Time.timeScale);
        Play("click OnStartUp");
        Assert.False(Shown("BG"));
        var manager = Get<GameManager>();
        Play("click OnRestartBtn");
        Assert.Equal("Free", Scene);
        // A new GameManager instance shows that the scene was rebuilt, not just left as it was.
        Assert.NotSame(manager, Get<GameManager>());
        Play("click OnNextBtn");
        Assert.Equal("Desert", Scene);
        Play("click OnPauseBtn", "click OnHomeBtn");
        Assert.Equal("MainMenu", Scene);
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void Drift_MilestonesPayWhileSlidingAndStopOnceComplete() {
        Program.Load("Training");
        Play("slip 0.7");
        // A slip of exactly 0.7 does not score, so the bar stays empty.
        Assert.Equal(0, Find("CalculateSlip").GetComponent<Image>().fillAmount);
        Play("slip 0.8");
        // The slip command's own frame counts as the first sliding frame.
        int frames = 1;
        // At frames 25, 50, 75 and 99, drift steps 0 → 50 → 150 → 300 → 500, adding 50, 100, 150
        // and 200; the frame before each step checks that it has not risen early.
        foreach (var (frame, drift) in new[] { (23, 0), (25, 50), (49, 50), (50, 150), (74, 150), (75, 300), (98, 300), (99, 500) }) {
            for (; frames < frame; frames++) Play("wait 0.02");
            Assert.Equal(drift, PlayerPrefs.GetInt("CurrentDrift"));
        }
        Play("slip 0");
        Assert.Equal(0, Find("CalculateSlip").GetComponent<Image>().fillAmount);
        Assert.Equal("0 %", TextOf("driftPercentage"));
        // 401 cash with 500 drift meets the Training goal, after which a further second of sliding
        // must add no drift.
        PlayerPrefs.SetInt("CurrentCash", 401);
        Play("wait 0.02", "slip 0.8", "wait 1");
        Assert.Equal(500, PlayerPrefs.GetInt("CurrentDrift"));
    }

    [Fact]
    public void Coins_OnlyThePlayerCollects() {
        Program.Load("Training");
        var coin = Engine.Objects.First(o => o.GetComponent<CoinCollection>() != null);
        Play("trigger CoinCollection Road");
        Assert.True(coin.activeInHierarchy);
        Play("trigger CoinCollection Player");
        Assert.False(coin.activeInHierarchy);
        Assert.Equal(100, PlayerPrefs.GetInt("CurrentCash"));
        Assert.Contains("sound coinCollect", output.ToString());
        Assert.Contains(Engine.Objects, o => o.name == "effect(Clone)");
    }

    [Fact]
    public void Damage_FifthOfTheBarAHitAndTheSixthDestroysTheCar() {
        PlayerPrefs.SetInt("PlayerCar", 2);
        Program.Load("Training");
        for (int hit = 1; hit <= 5; hit++) {
            // Each hit is followed by a 1 s wait so that the next hit counts.
            Play("hit DamageManager Wall", "wait 1");
            // Fill drops by 0.2 per hit: 0.8, 0.6, 0.4, 0.2 and 0, compared to four places because
            // these are float values; the animator is expected on from the fourth hit.
            Assert.Equal(1f - hit * 0.2f, Find("healthBar").GetComponent<Image>().fillAmount, 4);
            Assert.Equal(hit >= 4, Find("myAnim").GetComponent<Animator>().enabled);
        }
        Assert.True(Shown("car2"));
        Play("hit DamageManager Wall");
        Assert.False(Shown("car2"));
        Assert.Contains("sound crashed", output.ToString());
        Play("wait 2.9");
        Assert.False(Shown("LevelFailScrn"));
        Play("wait 0.2");
        Assert.True(Shown("LevelFailScrn"));
        Assert.Equal((1, 1), (PlayerPrefs.GetInt("LevelFree"), PlayerPrefs.GetInt("LevelDesert")));
    }

    [Fact]
    public void Damage_RoadIsIgnoredHitsCountOnceASecondAndLeavingTheTerrainDestroys() {
        PlayerPrefs.SetInt("PlayerCar", 1);
        Program.Load("Training");
        // The first Wall hit counts; the next comes one frame later and the third 0.94 s after the
        // first (one frame, then 45 frames, then one frame), both within the second, so hits stays
        // 1.
        Play("hit DamageManager Road", "wait 1", "hit DamageManager Wall", "hit DamageManager Wall", "wait 0.9", "hit DamageManager Wall");
        Assert.Equal(1, Get<DamageManager>().hits);
        Play("leave DamageManager Road");
        Assert.True(Shown("car1"));
        Play("leave DamageManager Terrain");
        Assert.False(Shown("car1"));
    }

    [Fact]
    public void Counters_ShowTheRunsCashAndDrift() {
        Program.Load("Training");
        PlayerPrefs.SetInt("CurrentCash", 300);
        PlayerPrefs.SetInt("CurrentDrift", 150);
        Play("wait 0.02");
        Assert.Equal(("300", "150"), (TextOf("CurrentCashCalculator"), TextOf("CurrentDriftCal")));
    }

    [Fact]
    public void Training_HelpShownAndTheHintsStartFromTheirTriggers() {
        Program.Load("Training");
        Assert.True(Shown("helpScr") && !Shown("accel") && !Shown("leftBtn") && !Shown("rightBtn"));
        Play("click OnAccelBtn");
        Assert.Equal(1, Find("accel").GetComponent<Animator>().integers["accelAnim"]);
        // With no tag given, the touching object is Untagged.
        Play("trigger CubeTrigger");
        Assert.True(Find("rightBtn").GetComponent<Animator>().enabled);
        Assert.False(Find("leftBtn").GetComponent<Animator>().enabled);
        Play("trigger CubeleftTurn");
        Assert.True(Find("leftBtn").GetComponent<Animator>().enabled);
    }

    [Fact]
    public void StartPrompt_SetsPressingAndHides() {
        Program.Load("Desert");
        Play("click OnStartBtn");
        // The prompt button is expected to set the flag on RCC_UIController and hide the prompt
        // object.
        Assert.True(Get<RCC_UIController>().pressing);
        Assert.False(Shown("OnStartText"));
    }

    [Fact]
    public void ReloadButton_ReloadsTheTrack() {
        Program.Load("Desert");
        var manager = Get<GameManager>();
        Play("click LoadCurrentScene");
        Assert.Equal("Desert", Scene);
        Assert.NotSame(manager, Get<GameManager>());
    }

    [Fact]
    public void Effects_AreDestroyedAndMessagesHiddenAfterTheirTime() {
        Program.Load("Training");
        // The coin's effect copy and SetFalseMe are expected to last past 2.8 s and be gone by 3
        // s; Destroy removes objects at the end of the frame.
        Play("trigger CoinCollection Player", "wait 2.8");
        Assert.True(Shown("SetFalseMe"));
        Assert.Contains(Engine.Objects, o => o.name == "effect(Clone)");
        Play("wait 0.2");
        Assert.False(Shown("SetFalseMe"));
        Assert.DoesNotContain(Engine.Objects, o => o.name == "effect(Clone)");
    }
}
