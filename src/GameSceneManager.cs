/*
 * Runs one gameplay scene: it loads the saved level into the attack factory, keeps the score,
 * drives the progress and shield bars, and switches between the playing, level-complete and
 * game-over states. Start readies the level and starts play one second later; attackers then
 * report back through AttackerKilled, ShieldHit, WaveCompleted and LevelCompleted. The gameOver,
 * gamePaused and bFullscreenGameOver flags are shared state, and the last one tells btnPlayClicked
 * whether the panel it closes follows a game over (restart) or a finished level (continue).
 * Adverts and purchases are checked against the global settings and the purchase manager, and the
 * manager's change event is subscribed before purchasing is started.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using TMPro;

public class GameSceneManager : MonoBehaviour
{
    private GlobalStateManager appManager;
    private IAPManager iapManager;
    
    [HideInInspector]
    public bool gameOver = true;
    /// <summary>
    /// True after a game over and false after a completed level; btnPlayClicked branches on it.
    /// </summary>
    private bool bFullscreenGameOver = true;
    [HideInInspector]
    public bool gamePaused;
    private bool vibrateSupport;
    public int gameRestartCount =0;

    public int score = 0;
    /// <summary>
    /// Counts calls to ShowInterstitial since the last full-screen advert.
    /// </summary>
    int levelsSinceInterstitial = 0;
    
    [Header("Game Scene")]
    public GameObject goShield;
    public GameObject goTurret;
    public GameObject panelGameOver;
    public TextMeshProUGUI tmpLevelComplete;
    public TextMeshProUGUI tmpWaveComplete;

    public Text txtLevelCur;
    public Text txtLevelNext;
    public Text txtScore;
    public Text txtPercentage;
    public RectTransform rectProgress;
    public Text txtShield;
    public RectTransform rectShield;
    public ParticleSystem partExplosion;
    public ParticleSystem[] partFanfare;
    public Button btnRestart;
    public Text txtTapRestart;
    public Button btnExit;
    public Button btnIAP;
    public Button btnRestore;
    public GameObject settingSoundButton;
    public Sprite playSoundOnButton, playSoundOffButton;

    public AdvertManager adverts;
    public SoundsManager soundsObject;
    public AttackFactory attackFactory;
    public CameraShake screenShake;
    public OverlayPointsFactory overlayFactory;

    [HideInInspector]
    public int MaxShieldLevel;
    [HideInInspector]
    public int ShieldLevel;

    private void Awake()
    {
        // Taken in Awake so that Start and every handler can read the settings; the sound setting
        // is then applied as the global listener volume, where 0 mutes everything.
        appManager = GlobalStateManager.Instance;
        Screen.sleepTimeout = SleepTimeout.NeverSleep;

        btnExit.gameObject.SetActive(true);
        
        if (appManager.playSound) AudioListener.volume = 1.0f;
        else AudioListener.volume = 0.0f;

    }

    private void Start()
    {
        // When adverts are removed, both purchase buttons are hidden instead of requesting
        // adverts.
        if (!appManager.IsAdvertsRemoved())
        {
            adverts.RequestBanner();
            adverts.RequestInterstitial();
        } 
        else
        {
            btnIAP.gameObject.SetActive(false);
            btnRestore.gameObject.SetActive(false);
        }

        settingSoundButton.GetComponent<Image>().sprite = appManager.playSound ? playSoundOnButton : playSoundOffButton;

        vibrateSupport = iOSHapticFeedback.Instance.IsSupported();
        DOTween.SetTweensCapacity(500, 50);

        ReadyToPlay();

        // StartGame is invoked by name after one second, so renaming that method breaks this call
        // silently.
        Invoke("StartGame", 1.0f);
        iapManager = IAPManager.Instance;
        // Subscribing before InitializeIAP means the handler is already listening when
        // initialization finishes and raises the change event.
        iapManager.OnIAPChangeDetected += HandleIAPStateChange;
        iapManager.InitializeIAP();
    }

    public void btnPlayClicked()
    {
        // After a game over, the same level is reloaded and play restarts with score 0. After a
        // completed level the saved level has already been advanced, so LoadLevel loads the next
        // one and the score carries on.
        if (bFullscreenGameOver)
        {
            ReadyToPlay();
            StartGame();
        } 
        else
        {
            LoadLevel();
            panelGameOver.SetActive(false);
            adverts.HideBannerView();
            gamePaused = false;
        }
    }

    public void btnSettingsSound()
    {
        appManager.playSound = !appManager.playSound;
        appManager.SaveSettings();
        soundsObject.PlayButtonClick();
        if (appManager.playSound) AudioListener.volume = 1.0f;
        else AudioListener.volume = 0.0f;
        settingSoundButton.GetComponent<Image>().sprite = appManager.playSound ? playSoundOnButton: playSoundOffButton;
    }

    public void btnExitApp()
    {
        Application.Quit();
    }

    public void btnPrivacyPolicy()
    {
        SocialIntegration social = new SocialIntegration();
        social.PrivacyPolicy();
    }

    public void LoadLevel()
    {
        int i = appManager.GetCurrentLevel();
        attackFactory.ReadyLevel(i);
        LevelProgress(attackFactory.leveltotalAttackerCount, attackFactory.leveltotalAttackerCount);
        txtLevelCur.text = i.ToString();
        int next = (i + 1);
        
        // Every level starts with a full shield of 100. ShieldHit(0) only redraws the shield
        // scale, label and bar, without the pulse, sound or shake.
        MaxShieldLevel = 100;
        ShieldLevel = 100;
        ShieldHit(0);
        
        txtLevelNext.text = next.ToString();
    }

    public void ReadyToPlay()
    {
        btnRestart.gameObject.SetActive(true);
        // Fades the tap prompt back in after GameOver hid it instantly.
        txtTapRestart.DOFade(1.0f, 0.5f);
        LoadLevel();
    }

    public void StartGame()
    {
        gameOver = false;
        gamePaused = false;
        panelGameOver.SetActive(false);
        adverts.HideBannerView();

        score = 0;
        UpdateScoreLabel(false);
    }

    public void FirstTap()
    {
        attackFactory.instructions.ShowInstructionsOff();
    }

    /// <summary>
    /// Sets the progress bar width to the share of attackers already gone, out of 384 units, with
    /// current taken as attackers remaining. For a total of 20 with 5 remaining, 384 / 20 = 19.2
    /// per attacker, times 15 gives 288. LoadLevel passes current equal to total, so each level
    /// starts with an empty bar.
    /// </summary>
    public void LevelProgress(float current, float total)
    {
        float size = 384;

        float smallest = size / total;

        // The cast truncates toward zero.
        int i = (int )(smallest * (total - current));

        rectProgress.sizeDelta = new Vector2(i, rectProgress.sizeDelta.y);
    }

    public void WaveCompleted()
    {
        StartCoroutine(WaveCompletedASync());
    }

    /// <summary>
    /// Shows the wave banner for one second.
    /// </summary>
    IEnumerator WaveCompletedASync()
    {
        tmpWaveComplete.gameObject.SetActive(true);
        yield return new WaitForSeconds(1.0f);
        tmpWaveComplete.gameObject.SetActive(false);
    }

    public void LevelCompleted()
    {
        attackFactory.GameOver();
        StartCoroutine(LevelCompletedASync());
    }

    void PlayFanfare()
    {
        foreach(ParticleSystem p in partFanfare)
        {
            p.Play();
        }
    }

    IEnumerator LevelCompletedASync()
    {
        // Pauses play and advances and saves the level first, so the panel's continue button loads
        // the next level.
        gamePaused = true;
        appManager.CurrentLevelCompleted();

        tmpLevelComplete.gameObject.SetActive(false);
        // Snaps the label to 0.2 scale at once. It then grows to 1.8 over 1.2 s while fading to
        // white; 0.2 s later a one-second fade to transparent starts, and the label is hidden
        // after that fade ends.
        tmpLevelComplete.transform.DOScale(0.2f, 0);
        tmpLevelComplete.DOColor(Color.white, 1.0f);
        tmpLevelComplete.gameObject.SetActive(true);
        tmpLevelComplete.transform
            .DOScale(1.8f, 1.2f);
        soundsObject.PlayLevelUp();
        PlayFanfare();

        // A shield still at its maximum means it lost nothing this level, which earns a 200 point
        // bonus.
        if (ShieldLevel == MaxShieldLevel)
        {
            overlayFactory.PerfectShieldWave(200);
            AddBonusPoints(200);
        }
        yield return new WaitForSeconds(0.2f);

        tmpLevelComplete.DOColor(new Color(1f,1f,1f,0f), 1.0f);
        yield return new WaitForSeconds(1.0f);
        
        tmpLevelComplete.gameObject.SetActive(false);
        
        // Marks the panel as a level continue rather than a restart.
        bFullscreenGameOver = false;
        txtTapRestart.text = "tap to continue";
        panelGameOver.SetActive(true);

        // ShowInterstitial may pause play for an advert; OnInterstitialDone clears that pause.
        ShowInterstitial();
        if (!appManager.IsAdvertsRemoved())
        {
            adverts.ShowBanner();
        }

    }

    public void GameOver()
    {
        gameOver = true;
        btnRestart.gameObject.SetActive(false);
        txtTapRestart.DOFade(0f, 0f);
        bFullscreenGameOver = true;
        txtTapRestart.text = "tap to play";
        panelGameOver.gameObject.SetActive(true);

        // GameOverScored also counts the game and saves. Both branches show the best score, and
        // only a new best gets the pulse: the label scales to 1.4 and back over two yoyo loops.
        if (appManager.GameOverScored(score))
        {
            UpdateScoreLabel(true);
            txtScore.transform.DOScale(1.4f, 0.2f).SetLoops(2, LoopType.Yoyo);
        }
        else
        {
            UpdateScoreLabel(true);
        }

        // Shows the percentage of the level cleared on the game-over panel.
        UpdateCompleted();
        partExplosion.Play();
        PlayFanfare();

        soundsObject.PlaySheildExplosion();
        attackFactory.GameOver();
        if (!appManager.IsAdvertsRemoved())
        {
            adverts.ShowBanner();
        }
        // Two seconds later ReadyToPlay shows the restart button and reloads the current level,
        // which a game over does not advance.
        Invoke("ReadyToPlay", 2.0f);
    }

    public void AttackerKilled(int points)
    {
        score += points;
        // A light haptic tap plays only where the device reported support in Start.
        if (vibrateSupport)
            iOSHapticFeedback.Instance.Trigger(iOSHapticFeedback.iOSFeedbackType.ImpactLight);
        soundsObject.PlayAttackerKilled();

        LevelProgress(attackFactory.totalAttackerCount, attackFactory.leveltotalAttackerCount);
        // While gameOver is set, the label keeps the game-over panel's "Best" text.
        if (!gameOver) UpdateScoreLabel(false);
    }

    public void AddBonusPoints(int points)
    {
        score += points;
        UpdateScoreLabel(false);
    }

    public void UpdateScoreLabel(bool best)
    {
        // true shows the stored high score with a "Best: " prefix; false shows the running score.
        txtScore.text = best ? "Best: " + appManager.GetHighScore().ToString(): score.ToString();
    }

    public void UpdateCompleted()
    {
        // Kills are the level total minus attackers remaining. With 20 in total and 7 left, 13 /
        // 20 * 100 gives 65, truncated to an int.
        int attackersKilled = attackFactory.leveltotalAttackerCount - attackFactory.totalAttackerCount;
        int comp = (int) ((float)attackersKilled / (float)attackFactory.leveltotalAttackerCount * 100f);
        txtPercentage.text = comp.ToString() + "% completed";
    }

    /// <summary>
    /// Lowers the shield, clamped at 0, and returns what remains. The shield sprite scales with the
    /// ratio, from 1.1 when full down to 0.6 when empty. The bar is 300 units wide when full, so 45
    /// of 100 gives 135.
    /// </summary>
    public int ShieldHit(int damage)
    {
        ShieldLevel -= damage;
        if(ShieldLevel < 0) ShieldLevel = 0;
        float shieldScale = ((float)ShieldLevel / (float)MaxShieldLevel) / 2f + 0.6f;
        goShield.transform.localScale = new Vector3(shieldScale, shieldScale, shieldScale);

        // Only hits above 4 shake the camera.
        if(damage > 4)
        {
            screenShake.ShakeCamera();
        }

        // A shield at 0 ends the game here, before the label and bar below are updated.
        if (ShieldLevel <= 0) GameOver();
        
        txtShield.text = ShieldLevel.ToString();

        // Zero damage, as sent by LoadLevel, redraws without the pulse or the sound.
        if (damage != 0)
        {
            Sequence mySequence = DOTween.Sequence();
            mySequence.Append(txtShield.transform.DOScale(1.5f, 0.2f));
            mySequence.Append(txtShield.transform.DOScale(1.0f, 0.2f));
            mySequence.PlayForward();
            soundsObject.PlayShieldHit();
        }

        int i = (int) (300f * ((float)ShieldLevel / (float)MaxShieldLevel));

        rectShield.sizeDelta = new Vector2(i, rectShield.sizeDelta.y);

        return ShieldLevel;
    }

    /// <summary>
    /// Returns true only when an advert was shown. The counter rises on each call that passes the
    /// purchase checks, even when no advert is loaded, and an advert is shown once the counter
    /// exceeds 1. For example, call 1 gives 1 and no advert; call 2 gives 2, shows it and resets
    /// the counter to 0.
    /// </summary>
    public bool ShowInterstitial()
    {
        if (appManager.IsAdvertsRemoved())
            return false;

        if (iapManager.IsRemoveAdvertsPurchased())
            return false;

        levelsSinceInterstitial++;
        if (!adverts.IsInterstitialdAvailable())
            return false;

        if(levelsSinceInterstitial > 1)
        {
            gamePaused = true;
            adverts.ShowInterstitial();
            levelsSinceInterstitial = 0;
            return true;
        }
        return false;
    }
    /// <summary>
    /// Clears the pause that ShowInterstitial set.
    /// </summary>
    public void OnInterstitialDone()
    {
        gamePaused = false;
    }
    
    /// <summary>
    /// Raised by the purchase manager after store initialization and after a processed purchase.
    /// The purchase button is enabled only when the product was found. Once the removal is bought,
    /// the flag is set in the global settings (written to storage by their next SaveSettings call),
    /// the banner is destroyed and both purchase buttons are hidden.
    /// </summary>
    public void HandleIAPStateChange()
    {
        Debug.Log("IsIAPAvailable - " + iapManager.IsIAPAvailable());
        ButtonHelper.MakeButtonEnabled(btnIAP, iapManager.IsIAPAvailable());

        if (iapManager.IsRemoveAdvertsPurchased())
        {
            Debug.Log("HandleIAPStateChange: AdvertsRemovedPurchased");
            appManager.AdvertsRemovedPurchased();
            adverts.DestroyBanner();
            
            btnIAP.gameObject.SetActive(false);
            btnRestore.gameObject.SetActive(false);
        }
    }
    
    public void RemoveAdvertsClicked()
    {
        iapManager.PurchaseRemoveAdverts();
    }

    public void RestoreClicked()
    {
        iapManager.RestoreRemoveAdverts();
    }

}
