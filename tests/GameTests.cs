using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test loads the scene as the start does and steps the stand-in's frames.
public class GameTests
{
    /// <summary>
    /// Assertions match these lines by exact text, such as "sound: attacker-killed" or
    /// "[tmpWaveComplete] Wave Complete!".
    /// </summary>
    readonly List<string> printed = new List<string>();
    readonly GameSceneManager scene;
    AttackFactory factory => scene.attackFactory;

    /// <summary>
    /// xUnit builds a new instance for every test, so this runs before each one. The scene is
    /// loaded last so that it starts from the cleared player, preferences and singletons.
    /// </summary>
    public GameTests()
    {
        UnityPlayer.Reset();
        UnityPlayer.Print = printed.Add;
        // GetTempFileName creates a new empty file with a unique name, so no test sees preferences
        // saved by another.
        PlayerPrefs.path = Path.GetTempFileName();
        PlayerPrefs.DeleteAll();
        // Setting these private static fields to null makes the next Instance access build a fresh
        // object and drops anything an earlier test stored in _OnIAPChanged.
        Forget(typeof(GlobalStateManager), "instance");
        Forget(typeof(IAPManager), "instance");
        Forget(typeof(IAPManager), "_OnIAPChanged");
        // A fixed seed makes random choices, such as a wave's colour set, repeat from run to run,
        // so the counts and colours asserted below stay stable.
        UnityEngine.Random.InitState(1);
        scene = GameScene.Load();
    }

    /// <summary>
    /// GetField returns null for a misspelt name, so a wrong field name fails here with a
    /// NullReferenceException.
    /// </summary>
    static void Forget(Type type, string field) => type.GetField(field, BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);

    List<Attacker> Attackers() => factory.AttackersList.Select(a => a.GetComponent<Attacker>()).ToList();

    // Taps at every attacker four times a second.
    void Shoot(float seconds)
    {
        // For 25 seconds this runs 100 rounds, each tapping every attacker and then stepping a
        // quarter second. The list is copied first so the loop is unaffected if a tap changes it.
        for (float t = 0; t < seconds; t += 0.25f)
        {
            foreach (GameObject a in factory.AttackersList.ToList()) UnityPlayer.Tap(a.transform.position);
            UnityPlayer.Run(0.25f);
        }
    }

    [Fact]
    public void StartLoadsSettingsRequestsAdvertsAndPlaysAfterOneSecond()
    {
        // These are set after loading but before the first frame, so the start reads them.
        PlayerPrefs.SetInt("playSound", 0);
        PlayerPrefs.SetInt("currentLevel", 2);
        UnityPlayer.Run(0.5f);
        Assert.Equal(0f, AudioListener.volume);
        Assert.Same(scene.playSoundOffButton, scene.settingSoundButton.GetComponent<UnityEngine.UI.Image>().sprite);
        Assert.Contains("advert: banner requested", printed);
        Assert.Equal("2", scene.txtLevelCur.text);
        Assert.True(scene.gameOver);
        // Play is still held at 0.5 s and has begun by 1.1 s, which brackets the one-second delay.
        UnityPlayer.Run(0.6f);
        Assert.False(scene.gameOver);
    }

    [Fact]
    public void WavesSpawnOnTheClockFromTheLevelFile()
    {
        UnityPlayer.Run(1.1f);
        // The level file ends with a line break, which loads as no row.
        Assert.DoesNotContain(printed, p => p.StartsWith("error:"));
        // Level 1 starts with pattern 1 (four attackers) in colour set 1.
        string[] colours = { "#9283FFFF", "#593DC9FF", "#451E94FF", "#676AFBFF", "#423AB5FF", "#312497FF" };
        Assert.Equal(4, factory.AttackersList.Count);
        Assert.All(factory.AttackersList, a => Assert.Contains(a.GetComponent<SpriteRenderer>().color.ToString(), colours));
        // By 7.3 s in total a further four attackers have arrived.
        UnityPlayer.Run(6.2f);
        Assert.Equal(8, factory.AttackersList.Count);
    }

    [Fact]
    public void EveryPatternSpawnsWhatItCounts()
    {
        UnityPlayer.Run(1.1f);
        for (int pattern = 1; pattern <= 13; pattern++)
        {
            int before = factory.AttackersList.Count;
            // A wave is built by hand for each of the 13 patterns. Its spawned count must equal
            // both GetAttackerWaveAmount and the growth of AttackersList.
            AttackLevelWave w = new AttackLevelWave { LevelID = 9, StartSeconds = 5, WavePattern = pattern, MaxSize = 1 };
            int spawned = factory.SpawnAttackerWave(w);
            Assert.Equal(factory.GetAttackerWaveAmount(w), spawned);
            Assert.Equal(spawned, factory.AttackersList.Count - before);
        }
    }

    [Fact]
    public void LevelsPastTheLastReplayItAndReplaysRaisePowerUpChance()
    {
        UnityPlayer.Run(0.1f);
        // Level 99 loads level 3's waves with power-up chance 3. Readying level 3 again raises the
        // chance to 5, and readying level 2 gives 3 again.
        factory.ReadyLevel(99);
        Assert.All(factory.CurrentLevel, w => Assert.Equal(3, w.LevelID));
        Assert.Equal(3, factory.WaveTracker[0].powerupchance);
        factory.ReadyLevel(3);
        Assert.Equal(5, factory.WaveTracker[0].powerupchance);
        factory.ReadyLevel(2);
        Assert.Equal(3, factory.WaveTracker[0].powerupchance);
        // Level 2's waves total 14 attackers.
        Assert.Equal(6 + 1 + 1 + 6, factory.leveltotalAttackerCount);
    }

    [Fact]
    public void TapFiresABulletThatGoesOffScreen()
    {
        // After 3.2 s the instructions are showing. One tap makes exactly one bullet moving
        // straight up at 120 units a second, and within 1.5 s both the bullet and the instructions
        // are gone.
        UnityPlayer.Run(3.2f);
        Assert.True(factory.instructions.gameObject.activeSelf);
        UnityPlayer.Tap(new Vector3(0, 50));
        Bullet bullet = Assert.Single(UnityEngine.Object.FindObjectsOfType<Bullet>());
        Assert.Equal(new Vector3(0, 120), (Vector3)bullet.GetComponent<Rigidbody2D>().velocity);
        UnityPlayer.Run(1.5f);
        Assert.False(factory.instructions.gameObject.activeSelf);
        Assert.Empty(UnityEngine.Object.FindObjectsOfType<Bullet>());
    }

    [Fact]
    public void ShotAttackersDieAndAClearedWaveIsPerfect()
    {
        UnityPlayer.Run(1.1f);
        foreach (GameObject a in factory.AttackersList.ToList()) UnityPlayer.Tap(a.transform.position);
        UnityPlayer.Run(1f);
        Assert.Empty(factory.AttackersList);
        // Four first-wave attackers at +10 each give a score of 40.
        Assert.Equal(40, scene.score);
        Assert.Equal("40", scene.txtScore.text);
        Assert.True(scene.rectProgress.sizeDelta.x > 0);
        Assert.Contains("[BonusText(Clone)] +10", printed);
        Assert.Contains("sound: attacker-killed", printed);
        Assert.Contains("haptic: ImpactLight", printed);
        Assert.Contains("[tmpWaveComplete] Wave Complete!", printed);
        Assert.Contains("[BonusText(Clone)] Perfect!", printed);
    }

    [Fact]
    public void AWaveThatDamagedTheShieldIsNotPerfect()
    {
        UnityPlayer.Run(1.1f);
        // A shield hit before the wave is cleared is what stops the Perfect bonus.
        factory.ShieldHit(factory.AttackersList[0]);
        foreach (GameObject a in factory.AttackersList.ToList()) UnityPlayer.Tap(a.transform.position);
        UnityPlayer.Run(1f);
        Assert.Contains("[tmpWaveComplete] Wave Complete!", printed);
        Assert.DoesNotContain("[BonusText(Clone)] Perfect!", printed);
    }

    [Fact]
    public void AttackersHurtTheShieldUntilTheGameIsOver()
    {
        UnityPlayer.Run(1.1f);
        // Only one attacker is shot. The other three reach the shield during the next 20 s,
        // leaving its level between 1 and 99, and the one kill is the 10 points seen later.
        UnityPlayer.Tap(factory.AttackersList[0].transform.position);
        UnityPlayer.Run(20f);
        Assert.InRange(scene.ShieldLevel, 1, 99);
        Assert.Equal(scene.ShieldLevel.ToString(), scene.txtShield.text);
        Assert.True(scene.rectShield.sizeDelta.x < 300);
        Assert.True(scene.goShield.transform.localScale.x < 1.1f);
        Assert.Contains("[BonusText(Clone)] -1", printed);

        // With the shield at 1 the next hit ends the game. The explosion sound must play exactly
        // once, and the single kill becomes the saved best of 10.
        scene.ShieldLevel = 1;
        UnityPlayer.Run(10f);
        Assert.True(scene.gameOver);
        Assert.Single(printed, "sound: shield-explosion");
        Assert.Equal("Best: 10", scene.txtScore.text);
        Assert.Equal(10, PlayerPrefs.GetInt("highScore"));
        Assert.EndsWith("% completed", scene.txtPercentage.text);
        Assert.Contains("advert: banner shown", printed);
        Assert.Empty(factory.AttackersList);
        UnityPlayer.Run(2.1f);
        Assert.True(scene.btnRestart.gameObject.activeInHierarchy);
    }

    [Fact]
    public void HeavyDamageShakesTheCameraBackToWhereItWas()
    {
        UnityPlayer.Run(1.1f);
        Transform camera = scene.screenShake.transform;
        Vector3 start = camera.position;
        // A hit of 4 leaves the camera still and a hit of 5 shakes it. The shake has ended, with
        // the camera back at its start, within 0.6 s.
        scene.ShieldHit(4);
        UnityPlayer.Run(0.1f);
        Assert.Equal(start, camera.position);
        scene.ShieldHit(5);
        UnityPlayer.Run(0.1f);
        Assert.NotEqual(start, camera.position);
        UnityPlayer.Run(0.5f);
        Assert.Equal(start, camera.position);
    }

    [Fact]
    public void FiringAttackersStopAndShootTheShield()
    {
        UnityPlayer.Run(1.1f);
        // This attacker is given a firing position and, by the assertions below, carries wave -1.
        Attacker firing = factory.SpawnAttacker(1, factory.SpawnLocations[0], 1, factory.FiringLocations[0].position, false);
        UnityPlayer.Run(8f);
        Assert.Equal(factory.FiringLocations[0].position, firing.transform.position);
        Assert.Contains(Attackers(), a => a.wave == -1);

        int shield = scene.ShieldLevel, left = factory.totalAttackerCount;
        // Wave attackers (wave 0 or more) are deactivated so that only the firing attacker can
        // damage the shield. Over the next 3 s the shield falls while totalAttackerCount stays
        // unchanged.
        factory.AttackersList.Where(a => a.GetComponent<Attacker>().wave >= 0).ToList().ForEach(a => a.SetActive(false));
        UnityPlayer.Run(3f);
        Assert.True(scene.ShieldLevel < shield);
        Assert.Equal(left, factory.totalAttackerCount);
    }

    [Fact]
    public void ClearedLevelsSaveProgressContinueAndShowAnInterstitialEverySecondOne()
    {
        Shoot(25f);
        Assert.Contains("sound: level-up", printed);
        Assert.Contains("particles: FanfareLeft", printed);
        // The Perfect Shield Bonus line appears exactly when the shield ended full.
        Assert.Equal(scene.ShieldLevel == scene.MaxShieldLevel, printed.Contains("[BonusText(Clone)] Perfect Shield Bonus +200"));
        Assert.Equal("tap to continue", scene.txtTapRestart.text);
        Assert.Equal(2, PlayerPrefs.GetInt("currentLevel"));
        // No interstitial after the first cleared level, but one after the second.
        Assert.DoesNotContain("advert: interstitial shown", printed);

        scene.btnRestart.onClick.Invoke();
        Assert.Equal("2", scene.txtLevelCur.text);
        Shoot(30f);
        Assert.Equal(3, PlayerPrefs.GetInt("currentLevel"));
        Assert.Contains("advert: interstitial shown", printed);
        Assert.False(scene.gamePaused);
    }

    [Fact]
    public void ShotPowerUpsFreezeOrExplodeTheAttackers()
    {
        // The prefab array is kept so each half can spawn just one kind of power-up: index 1
        // freezes the attackers and index 0 explodes them.
        GameObject[] powerUps = factory.prefabsPowerUps;
        UnityPlayer.Run(3.5f);
        factory.prefabsPowerUps = new[] { powerUps[1] };
        factory.SpawnPowerUp(factory.SpawnLocations[4]);
        UnityPlayer.Tap(new Vector3(-80, 0));
        UnityPlayer.Run(1.5f);
        Assert.Contains("sound: powerup", printed);
        Assert.Empty(factory.PowerupList);
        // Once the power-up is hit, the first attacker stays put for the next second and has moved
        // again 1.5 s later.
        Vector3 frozen = factory.AttackersList[0].transform.position;
        UnityPlayer.Run(1f);
        Assert.Equal(frozen, factory.AttackersList[0].transform.position);
        UnityPlayer.Run(1.5f);
        Assert.NotEqual(frozen, factory.AttackersList[0].transform.position);

        // After the explosion only this attacker, spawned with 3, is left, and its GetDamage is 1.
        Attacker big = factory.SpawnAttacker(0, factory.SpawnLocations[6], 3, false);
        factory.prefabsPowerUps = new[] { powerUps[0] };
        factory.SpawnPowerUp(factory.SpawnLocations[4]);
        UnityPlayer.Tap(new Vector3(-80, 0));
        UnityPlayer.Run(1f);
        Assert.Equal(new[] { big }, Attackers());
        Assert.Equal(1, big.GetDamage());
    }

    [Fact]
    public void InstructionsFollowTheFirstAttackerThenGo()
    {
        UnityPlayer.Run(3.2f);
        Assert.True(factory.instructions.gameObject.activeSelf);
        Vector3 offset = factory.instructions.transform.position - factory.AttackersList[0].transform.position;
        // The instructions sit about (9, -9) from the first attacker, within 0.2 units.
        Assert.InRange((offset - new Vector3(9, -9, 0)).magnitude, 0f, 0.2f);
        UnityPlayer.Run(8f);
        Assert.False(factory.instructions.gameObject.activeSelf);
    }

    [Fact]
    public void SoundSettingIsToggledSavedAndMutes()
    {
        UnityPlayer.Run(0.1f);
        // Clicking the button does what btnSettingsSound does. Sound starts on because the
        // preferences were cleared, so the first click turns it off and the direct call turns it
        // back on.
        scene.settingSoundButton.GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
        Assert.Equal(0, PlayerPrefs.GetInt("playSound"));
        Assert.Equal(0f, AudioListener.volume);
        Assert.Same(scene.playSoundOffButton, scene.settingSoundButton.GetComponent<UnityEngine.UI.Image>().sprite);
        scene.btnSettingsSound();
        Assert.Equal(1f, AudioListener.volume);
        Assert.Same(scene.playSoundOnButton, scene.settingSoundButton.GetComponent<UnityEngine.UI.Image>().sprite);
    }

    [Fact]
    public void RemovingAdvertsNeedsACompletedPurchase()
    {
        UnityPlayer.Run(0.1f);
        // The stub's store reports success during initialisation, so purchases are available. Buy
        // and restore then run against a store that declines and restores nothing, so adverts stay
        // on.
        Assert.Contains("IsIAPAvailable - True", printed);
        scene.btnIAP.onClick.Invoke();
        scene.btnRestore.onClick.Invoke();
        Assert.Contains(printed, l => l.StartsWith("OnPurchaseFailed"));
        Assert.Contains(printed, l => l.StartsWith("RestorePurchases continuing"));
        Assert.False(GlobalStateManager.Instance.IsAdvertsRemoved());

        // Reflection reads the private removeAdverts product, and ProcessPurchase is called
        // directly as the store would call it after a paid purchase.
        Product product = (Product)typeof(IAPManager).GetField("removeAdverts", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(IAPManager.Instance);
        IAPManager.Instance.ProcessPurchase(new PurchaseEventArgs(product));
        Assert.True(GlobalStateManager.Instance.IsAdvertsRemoved());
        Assert.False(scene.btnIAP.gameObject.activeSelf);
        Assert.False(scene.btnRestore.gameObject.activeSelf);
        Assert.Contains("advert: banner destroyed", printed);
        // Once adverts are removed, ShowInterstitial returns false.
        Assert.False(scene.ShowInterstitial());
    }

    [Fact]
    public void PrivacyPolicyOpensItsPageAndExitQuits()
    {
        UnityPlayer.Run(0.1f);
        GameObject.Find("btnPrivacy").GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
        Assert.Contains("open URL: " + SocialIntegration.PrivacyPolicyURL, printed);
        scene.btnExit.onClick.Invoke();
        Assert.True(UnityPlayer.quit);
    }

    [Fact]
    public void ProgressAndSettingsSurviveARestart()
    {
        UnityPlayer.Run(0.1f);
        GlobalStateManager state = GlobalStateManager.Instance;
        state.playSound = false;
        state.AdvertsRemovedPurchased();
        state.GameOverScored(70);
        state.CurrentLevelCompleted();

        PlayerPrefs.path = PlayerPrefs.path;
        // A fresh GlobalStateManager has to read all four values back from PlayerPrefs. Completing
        // a level from the default moves the current level to 2.
        Forget(typeof(GlobalStateManager), "instance");
        state = GlobalStateManager.Instance;
        Assert.False(state.playSound);
        Assert.True(state.IsAdvertsRemoved());
        Assert.Equal(70, state.GetHighScore());
        Assert.Equal(2, state.GetCurrentLevel());
    }
}
