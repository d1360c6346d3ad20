/*
 * Runs one play session and is reached by other components through `instance`. Awake counts
 * launches in PlayerPrefs, and Start unlocks the matching achievement, fills a pool of popup
 * texts, places the player spawn and starts the spawn and distance coroutines. `KillPlyr` picks an
 * outcome from `lives`: an escape with a time ramp, an ad offer, or death. Death leads to
 * `LvlClr`, which hands the totals to `gameManager` and posts the distance to the leaderboard.
 * `Pause`, `Resume` and the escape ramp all share `_timeScale` and `_isPaused`.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SocialPlatforms;
using UnityEngine.SceneManagement;
public class levelManager : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake, so other scripts must not read it any earlier.
    /// </summary>
    public static levelManager instance { get; private set; }

    public playerController plyr { get; private set; }
    public camController cam { get; private set; }
    public itmSpawner spawner { get; private set; }
    public adManager adManager { get; private set; }

    public int speed { get; private set; }
    public int points { get; private set; }
    public float distTravel { get; private set; }
    public int dstry { get; private set; }

    /// <summary>
    /// Set to 0 in Start. `KillPlyr` branches on the value before lowering it by one.
    /// </summary>
    public int lives { get; set; }
    public int bestScore;

    [SerializeField]
    private Canvas _cnvs;
    [SerializeField]
    private CanvasGroup _titleCnvsGrp;
    [SerializeField]
    private Text titleTxt;
    [SerializeField]
    private Text pointsTxt;
    [SerializeField]
    private Text distTxt;
    [SerializeField]
    private Text livesTxt;
    [SerializeField]
    private Text _speedTxt;
    [SerializeField]
    private Image _overlay;
    [SerializeField]
    private GameObject _adMenu;
    [SerializeField]
    private GameObject _pauseMenu;
    [SerializeField]
    private GameObject _finishMenu;
    [SerializeField]
    private ParticleSystem _spawnFX;
    [SerializeField]
    private ParticleSystem _deathFX;
    [SerializeField]
    private AudioClip _spawnSFX;
    [SerializeField]
    private AudioClip _btnClickSFX;
    [SerializeField]
    private Text _poolTxt;
    [SerializeField]
    private Transform _poolTxtParent;
    [SerializeField]
    private int _pooledAmount;

    /// <summary>
    /// Starts at 1, so the distance text changes only after the run passes one unit, and only when
    /// the distance grows.
    /// </summary>
    private float _distOld;
    private float _startPos;
    private float _timeScale;

    private bool _pauseAU;
    private bool _isPaused;
    private bool _zoomIn;
    private bool _zoomOut;

    private Coroutine _speedCo;
    private Text[] _pooledTxts;
    private textFX _textFX;
    private SpriteRenderer _plyrRendr;
    private Camera _cam;
    private AudioSource[] _AUSrc;
    private Transform _myTform;
    private Transform _plyrTform;
  /// <summary>
  /// There are six flags, one per distance threshold from 500 to 5000. Each is cleared when its
  /// achievement is reported. A threshold is checked only if its flag starts true and the array has
  /// at least six entries.
  /// </summary>
  public  bool[] isAchievementsTrue;
    // Use this for initialization
    void Awake()
    {
        instance = this;

        Application.targetFrameRate = 60;
        Screen.sleepTimeout = SleepTimeout.NeverSleep;        
        
        plyr = FindObjectOfType<playerController>();
        cam = FindObjectOfType<camController>();
        spawner = FindObjectOfType<itmSpawner>();
        if(!PlayerPrefs.HasKey("playedTime"))
        {
            PlayerPrefs.SetInt("playedTime", 0);
        }
        // The counter rises on every Awake, so the first launch reads 1.
        PlayerPrefs.SetInt("playedTime", (PlayerPrefs.GetInt("playedTime") + 1));
    }

    // Use this for initialization
    void Start()
    {
        // Start runs after Awake's increment, so only exact counts of 1, 5, 50 and 100 unlock an
        // achievement.
        if(PlayerPrefs.GetInt("playedTime") == 1)
        {
            UnlockScoreAchievement("ACHIEVEMENT_PLAYED_1_ID");
        }
        else if (PlayerPrefs.GetInt("playedTime") == 5)
        {
            UnlockScoreAchievement("ACHIEVEMENT_PLAYED_5_ID");

        }
        else if (PlayerPrefs.GetInt("playedTime") == 50)
        {
            UnlockScoreAchievement("ACHIEVEMENT_PLAYED_50_ID");

        }
        else if (PlayerPrefs.GetInt("playedTime") == 100)
        {
            UnlockScoreAchievement("ACHIEVEMENT_PLAYED_100_ID");

        }


        Debug.Log("GameStarted");
        // The pool size is fixed, and `AddBlocks` never grows it.
        _pooledTxts = new Text[_pooledAmount];
        for(int i = 0; i < _pooledAmount; i++)
        {
            Text poolTxt = Instantiate(_poolTxt);
            poolTxt.transform.SetParent(_poolTxtParent);
            poolTxt.transform.localScale = Vector3.one;
            poolTxt.gameObject.SetActive(false);
            _pooledTxts[i] = poolTxt;
        }

        _textFX = _speedTxt.GetComponent<textFX>();
        _plyrRendr = plyr.GetComponent<SpriteRenderer>();
        _cam = Camera.main;
        _AUSrc = GetComponents<AudioSource>();
        _plyrTform = plyr.transform;
        _myTform = transform;

        // The spawn point moves left by the half-width of the view divided by 1.4. For example,
        // with size 5 and a 16:9 screen the offset is 5 × 1.78 / 1.4 ≈ 6.35 units. `SpeedCo` uses
        // the same formula for the camera look-ahead.
        _spawnFX.transform.position -= Vector3.right * ((_cam.orthographicSize * ((float)Screen.width / Screen.height)) / 1.4f);
        _myTform.position = _spawnFX.transform.position;

        // Distance is measured from this x position.
        _startPos = _myTform.position.x;
        _isPaused = false;
        _zoomIn = true;
        _zoomOut = false;
        _timeScale = Time.timeScale;
        _distOld = 1;
        lives = 0;

        StartCoroutine(SpawnPlyrCo());
        StartCoroutine(UpdateCo());
    }

    // Update is called once per frame
    void Update()
    {
        // The manager follows the player each frame. Its position drives both distance tracking
        // and where popup texts appear.
        _myTform.position = _plyrTform.position;

        // Escape has three outcomes. During play it pauses. On the finish screen it ends the
        // session. In the pause menu it resumes.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (!_isPaused)
            {
                BtnPause_Click();
                PluginManager.instance.ShowAlternateInterstitial();

            }
            else if (_finishMenu.activeSelf)
            {
                BtnEnd_Click();
            }
            else
            {
                BtnResume_Click();
            }
        }
    }

    IEnumerator UpdateCo()
    {
        while (true)
        {
            distTravel = _myTform.position.x - _startPos;
            // Because of the else-if chain, at most one distance achievement is reported per
            // frame. For example, at distance 1200 with the first two flags set, the 500
            // achievement is reported on one frame and the 1000 achievement on the next.
            if (distTravel > 500 && isAchievementsTrue[0])
            {
                isAchievementsTrue[0] = false;
                UnlockScoreAchievement("ACHIEVEMENT_DIST_500_ID");

            }
            else if (distTravel > 1000f && isAchievementsTrue[1])
            {
                isAchievementsTrue[1] = false;
                UnlockScoreAchievement("ACHIEVEMENT_DIST_1000_ID");

            }
            else if (distTravel > 2000f && isAchievementsTrue[2])
            {
                isAchievementsTrue[2] = false;
                UnlockScoreAchievement("ACHIEVEMENT_DIST_2000_ID");
            }
            else if (distTravel > 3000f && isAchievementsTrue[3])
            {
                isAchievementsTrue[3] = false;
                UnlockScoreAchievement("ACHIEVEMENT_DIST_3000_ID");

            }
            else if (distTravel > 4000f && isAchievementsTrue[4])
            {
                isAchievementsTrue[4] = false;
                UnlockScoreAchievement("ACHIEVEMENT_DIST_4000_ID");
            }
            else if (distTravel > 5000f && isAchievementsTrue[5])
            {
                isAchievementsTrue[5] = false;
                UnlockScoreAchievement("ACHIEVEMENT_DIST_5000_ID");
            }
            if (distTravel > _distOld)
            { 
                // The "#" format rounds to a whole number, so 123.6 is shown as "124".
                distTxt.text = distTravel.ToString("#");
                _distOld = distTravel;
            }
           

            yield return null;
        }
    }

    public void KillPlyr()
    {
        spawner.ShockWave(10);
        // The branch uses the value before the decrement. With lives at 1, a hit escapes. The next
        // hit offers the ad, and the one after that kills the player.
        if (lives == 0)
        {
            if (adManager.instance.AdMenuShow())
            {
                _adMenu.SetActive(true);
                // Time stays stopped while the ad menu is open.
                Time.timeScale = 0;
            }
        }
        else if (lives > 0)
        {
            StartCoroutine(EscapePlyrCo());
        }
        else if (lives < 0)
        {
            StartCoroutine(DiePlyrCo());
        }
        lives--;
    }

    IEnumerator EscapePlyrCo()
    {
        // Time scale climbs from 0 back to the saved scale using real time. With a saved scale of
        // 1, this takes about one unscaled second.
        Time.timeScale = 0;
        while (Time.timeScale < _timeScale)
        {
            // The ramp holds while the game is paused; Resume then gives the whole scale back.
            if (!_isPaused)
                Time.timeScale += Time.unscaledDeltaTime;
            yield return null;
        }
        Time.timeScale = _timeScale;

        // The player blinks five times at 0.3 seconds per blink, measured in scaled time.
        for (int i = 0; i < 5; i++)
        {
            _plyrRendr.enabled = true;
            yield return new WaitForSeconds(0.15f);
            _plyrRendr.enabled = false;
            yield return new WaitForSeconds(0.15f);
        }

        plyr.GetComponent<SpriteRenderer>().enabled = true;
        // Speed drops by 8 but never below 10. For example, 15 becomes 10 and 25 becomes 17. The
        // display shows speed times 5.
        plyr.isSpeed = ((plyr.moveSpeed - 8) < 10) ? 10 : (plyr.moveSpeed - 8);
        plyr.moveSpeed = plyr.isSpeed;
        _speedTxt.text = (plyr.isSpeed * 5).ToString();
        livesTxt.text = String.Format("Lives - {0}", lives);
        StartCoroutine(FadeInOutCo(_titleCnvsGrp, 1));
    }

    IEnumerator DiePlyrCo()
    {
        // The scale is restored first because `WaitForSeconds` uses scaled time. If the clock was
        // still at 0 from the ad menu, the three-second wait would never end.
        Time.timeScale = _timeScale;
        plyr.gameObject.SetActive(false);
        StopCoroutine(_speedCo);
        _deathFX.Clear();
        _deathFX.Play();
        _AUSrc[0].Pause();
        yield return new WaitForSeconds(3f);
        LvlClr();
    }

    IEnumerator SpawnPlyrCo()
    {
        GC.Collect();
        _spawnFX.Clear();
        _spawnFX.Play();
        livesTxt.text = String.Format("Lives - {0}", lives);
        // The player is held kinematic through the 3.5-second intro, so physics cannot move them
        // before the speed coroutine starts.
        plyr.rb.isKinematic = true;
        _plyrTform.position = _spawnFX.transform.position;
        plyr.gameObject.SetActive(true);

        _overlay.CrossFadeAlpha(0f, 1f, true);
        StartCoroutine(FadeInOutCo(_titleCnvsGrp, 1));
        yield return new WaitForSeconds(3.5f);
        plyr.isSpeed = plyr.moveSpeed;
        _speedCo = StartCoroutine(SpeedCo());
        plyr.rb.isKinematic = false;

        _speedTxt.text = (plyr.isSpeed * 5).ToString();
        _AUSrc[1].PlayOneShot(_spawnSFX);
        if (_AUSrc[0].isPlaying)
            _AUSrc[0].UnPause();
        else
            _AUSrc[0].Play();
    }

    IEnumerator SpeedCo()
    {
        while(true)
        {
            // The wait grows with speed. At speed 10, for example, the next step comes after five
            // seconds.
            yield return new WaitForSeconds(plyr.isSpeed/2);
            plyr.isSpeed++;
            plyr.moveSpeed = plyr.isSpeed;
            // `speed` keeps the highest speed reached during the run, and `LvlClr` reports it.
            speed = (plyr.isSpeed > speed) ? plyr.isSpeed : speed;
            _speedTxt.text = (plyr.isSpeed * 5).ToString();
            _textFX.enabled = true;
            // Zooming starts at 6 once speed reaches 20 or more. After that, the flags flip and
            // the camera zooms back to 5 when speed falls to 20 or less, for example after an
            // escape cut. At exactly 20 either state goes ahead.
            if ((plyr.moveSpeed < 20 && _zoomIn) || (plyr.moveSpeed > 20 && _zoomOut))
                continue;

            float camSizeA = _cam.orthographicSize;
            float camSizeB = (_zoomIn) ? 6f : 5f;
            float elapsedTime = 0f;

            // The lerp takes about three scaled seconds. Speed does not rise while it runs.
            while (elapsedTime < 1f)
            {
                elapsedTime += Time.deltaTime / 3;
                _cam.orthographicSize = Mathf.Lerp(camSizeA, camSizeB, elapsedTime);
                cam._lookAheadX = (_cam.orthographicSize * ((float)Screen.width / Screen.height)) / 1.4f;
                yield return null;
            }
            _zoomOut = !_zoomOut;
            _zoomIn = !_zoomIn;
        }
    }

    void LvlClr()
    {
        spawner.CancelInvoke(); 
        _AUSrc[0].Stop();
        // Speed is reported times 5, the same value shown on screen.
        gameManager.instance.AddPoints(points);
        gameManager.instance.AddDistance(Mathf.RoundToInt(distTravel));
        gameManager.instance.AddSpeed(speed * 5);
        gameManager.instance.AddDstry(dstry);
        // The value is this run's distance, truncated, and is not compared with any earlier score.
        bestScore = (int)distTravel;
        postMyHighScore(bestScore);
        gameManager.instance.SaveData();

        _overlay.CrossFadeAlpha(0.75f, 0.5f, true);
        _pauseMenu.SetActive(false);
        _finishMenu.SetActive(true);
        _cnvs.pixelPerfect = true;
        // Marking the game paused sends a later Escape press to `BtnEnd_Click`, since the finish
        // menu is active.
        _isPaused = true;
        Screen.sleepTimeout = SleepTimeout.SystemSetting;
    }

    public void AddBlocks(int blocksToAdd, Color colr)
    {
        points += blocksToAdd;
        pointsTxt.text = points.ToString();
        // The first inactive text is used. If every pooled text is busy, points are still added
        // but no popup shows.
        for (int i = 0; i < _pooledTxts.Length; i++)
        {
            if (_pooledTxts[i].gameObject.activeSelf)
                continue;

            _pooledTxts[i].text = String.Format("+{0}", blocksToAdd);
            _pooledTxts[i].color = colr;
            _pooledTxts[i].transform.position = _myTform.position;
            _pooledTxts[i].gameObject.SetActive(true);

            break;
        }
    }

    public void addDstry()
    {
        dstry++;
    }

    public void BtnAdReward_Click()
    {
        
        _adMenu.SetActive(false);
        adManager.instance.AdRewardShow();
    }

    public void BtnAdReject_Click()
    {
        _adMenu.SetActive(false);
        PluginManager.instance.ShowAlternateInterstitial();
        // Death must follow, and `DiePlyrCo` restores the time scale the ad menu set to 0.
        StartCoroutine(DiePlyrCo());
    }

    public void BtnPause_Click()
    {
        _overlay.CrossFadeAlpha(0.75f, 0.5f, true);
        _pauseMenu.SetActive(true);
        _AUSrc[1].PlayOneShot(_btnClickSFX);
        Pause();
    }

    public void BtnResume_Click()
    {
        _overlay.CrossFadeAlpha(0f, 0.5f, true);
        _pauseMenu.SetActive(false);
        _AUSrc[1].PlayOneShot(_btnClickSFX);
        Resume();
        // The ad menu, still open under the pause menu, keeps time stopped.
        if (_adMenu.activeSelf)
            Time.timeScale = 0;
    }

    public void BtnReset_Click()
    {
        // Resume runs first so time is running again, which lets the one-second wait in
        // `BtnResetCo` finish.
        Resume();
        StartCoroutine(BtnResetCo());
    }

    IEnumerator BtnResetCo()
    {
        _overlay.CrossFadeAlpha(1f, 1f, true);
        _pauseMenu.SetActive(false);
        _finishMenu.SetActive(false);
        _AUSrc[1].PlayOneShot(_btnClickSFX);
        yield return new WaitForSeconds(1f);
        gameManager.instance.ResetLvl();
    }
    public void Mainmenu()
    {
        
        BtnEnd_Click();
    }

    public void BtnEnd_Click()
    {
        Resume();
       
        StartCoroutine(BtnEndCo());
    }

    IEnumerator BtnEndCo()
    {
        _overlay.CrossFadeAlpha(1f, 1f, true);
        _finishMenu.SetActive(false);
        _pauseMenu.SetActive(false);
        _AUSrc[1].PlayOneShot(_btnClickSFX);
        // Index 0 loads the first scene in the build. Time scale goes back to 1 so the next scene
        // does not start frozen.
        Application.LoadLevel(0);
        Time.timeScale = 1;
        yield return new WaitForSeconds(1f);

        
    }

    IEnumerator FadeInOutCo(CanvasGroup canvsGrp, float fadeTime)
    {
        // Alpha starts at 0, fades in over `fadeTime`, holds for two seconds, then fades out. The
        // fade uses scaled time, so it halts while the game is paused.
        canvsGrp.alpha = 0;
        while (canvsGrp.alpha < 1)
        {
            canvsGrp.alpha += Time.deltaTime / fadeTime;
            yield return null;
        }
        yield return new WaitForSeconds(2f);
        while (canvsGrp.alpha > 0)
        {
            canvsGrp.alpha -= Time.deltaTime / fadeTime;
            yield return null;
        }
    }

    void Pause()
    {
        _isPaused = true;
        _cnvs.pixelPerfect = true;
        // The scale of play is saved so Resume restores it rather than assuming 1; a clock that the
        // ad menu stopped or an escape is still ramping up is not it. Until a Pause saves one, the
        // value captured in Start is used.
        if (Time.timeScale >= _timeScale)
            _timeScale = Time.timeScale;
        Time.timeScale = 0;
        Screen.sleepTimeout = SleepTimeout.SystemSetting;
        // `_pauseAU` records whether this call paused the music, so Resume unpauses only in that
        // case.
        if (_AUSrc[0].isPlaying)
        {
            _AUSrc[0].Pause();
            _pauseAU = true;
        }
        else
            _pauseAU = false;
    }

    void Resume()
    {
        _isPaused = false;
        _cnvs.pixelPerfect = false;
        Time.timeScale = _timeScale;
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        if (_pauseAU)
            _AUSrc[0].UnPause();
    }

    public void postMyHighScore(int HighScore)
    {
        if (Social.localUser.authenticated)
        {
            // Reporting happens only for a signed-in user; otherwise nothing is sent.
            Social.ReportScore(HighScore, "LEADERBOARD_DISTANCE_ID", (bool success) =>
            {
                if (success)
                {
                    Debug.Log("Score posted Succesfully");
                }
                else
                {
                    Debug.Log("Failed to post score");
                }
            });
        }
    }


    //For Unlocking Achievements
    public void UnlockScoreAchievement(string achievementId)
    {
        Debug.Log("Please unlock my first achievemenst");
        if (Social.localUser.authenticated)
        {
            // Progress of 100.0 reports the achievement as fully complete.
            Social.ReportProgress(achievementId, 100.0, (bool success) =>
            {
            if (success)
            {
                   Debug.Log("Score10 Achievement Unlocked");
            }
            else
            {
                Debug.Log("Score10 achievement failed to be unlocked");
            }
            });
        }
    }
}
