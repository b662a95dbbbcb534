/*
 * Runs one play scene. In Start it loads the level for the current mode (regular, custom, editor
 * test or sandbox), then listens through EventManager for the play, stop and end-zone events. Play
 * saves the layout being started and leaves build mode, while reaching the end zone starts a timed
 * coroutine that freezes physics, takes a screenshot and opens the win dialog. The UI handlers
 * restart, exit, pause, advance or request hints, and the hint path may reload the scene with
 * GameManager.startByHint so the next Start shows help squares. The static inRecord and hasRecord
 * flags survive scene reloads.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameController : Singleton<GameController>
{
  public GameObject activeMessage;
  public GameObject pfotoEffect;
  public Dialog pauseDialog;
  public Dialog activeDialog;
  public static bool hasRecord;
  public static bool chainMode;
  public static bool gearMode;
  public bool buildMode = true;
  private bool lockPause;
  public bool sandBoxMode;
  public bool customLevelMode;
  public bool customLevel;
  private bool rewardedShowed;
  public OrangeFigure or;

  /// <summary>
  /// Handles the play event by saving the layout being started, choosing the store by mode. A
  /// custom level also saves its solution by level ID and destroys its help figures.
  /// </summary>
  void OnPlay(object arg)
  {
    buildMode = false;
    AnalyticsController.TrackPlayerBuldMode(buildMode);


    // Only a regular level with a valid index reaches the per-level store.
    if ((GameManager.curLevel >= 0) && (!sandBoxMode) && (!customLevel))
    {
      SolutionStorage.instance.SaveLevel(GameManager.curLevel);
    }

    if (CustomLevelsManager.fromEditor)
    {
      SolutionStorage.instance.SaveEditorLevel();
    }

    if (customLevel)
    {
      CustomLevelPlayed.SaveSolution(CustomLevelsManager.curLevel.levelID);
      ShowCustomLevelHelp(false);
    }

    if ((sandBoxMode) && (!customLevelMode))
    {
      SolutionStorage.instance.SaveSanboxAutosave();
    }
  }

  void OnStop(object arg)
  {
    buildMode = true;
    AnalyticsController.TrackPlayerBuldMode(buildMode);
  }


  /// <summary>
  /// Makes every 2D rigidbody static so the scene stops moving before the win screenshot is taken.
  /// </summary>
  void StopAll()
  {
    Rigidbody2D[] rg = GameObject.FindObjectsOfType<Rigidbody2D>();

    foreach (Rigidbody2D r in rg)
    {
      r.bodyType = RigidbodyType2D.Static;
    }
  }

  public void OnRestartButton()
  {
    SoundManager.Button();
    SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    SoundManager.mucikAction = SoundManager.MusikActionType.play;

    AnalyticsController.TrackPlayerRestart();
  }

  /// <summary>
  /// Returns to the scene the level came from; for instance, curPack 2 loads "LevelsPack2". An
  /// interstitial is shown except when going back to the editor.
  /// </summary>
  public void OnExitButton()
  {
    SoundManager.Button();
    if (CustomLevelsManager.fromEditor)
    {
      SceneManager.LoadScene("LevelEditorScene");
    }
    else if (customLevel)
    {
      SceneManager.LoadScene("CommunityLevelsPackScene");
    }
    else
    {
      SceneManager.LoadScene("LevelsPack" + GameManager.curPack);
    }
    SoundManager.mucikAction = SoundManager.MusikActionType.play;

    if (!CustomLevelsManager.fromEditor)
    {
      ADSManager.instance.ShowInterstitial();
    }
  }

  public void OnPauseButton()
  {
    SoundManager.Button();

    // The selection reset and recording stop happen before the lockPause check, so they run even
    // when the pause dialog is blocked.
    EventManager.SetEvent(FigureCommon.eResetSelection, null);

    EveryPlayController.instance.recButton.Stop();

    if (lockPause)
      return;

    if (pauseDialog != null)
    {
      pauseDialog.Show(true);
      activeDialog = pauseDialog;
    }
  }

  public void OnPauseClose()
  {
    SoundManager.Button();
    pauseDialog.Show(false);
    activeDialog = null;
  }

  public void OnNextLevel()
  {
    SoundManager.Button();
    GameManager.NextLevel();
    SceneManager.LoadScene("PlayScene");
    SoundManager.mucikAction = SoundManager.MusikActionType.play;
    ADSManager.instance.ShowInterstitial();
  }

  /// <summary>
  /// Win sequence timed by waits: freeze and mark the level done, and after 1 s capture the screen
  /// (custom levels through Screenshoot, others at 480 px height into the win dialog). After
  /// another 0.3 s the flash and sound play, and after 1 s more any open dialog closes. The win
  /// dialog shows about 2.3 s in, or 2.6 s if a dialog was open.
  /// </summary>
  IEnumerator coWinProc()
  {
    StopAll();

	PlayerData.LevelDone();

    yield return new WaitForSeconds(1f);
    if ((customLevelMode) || (customLevel))
    {
      Screenshoot.instance.grab = true;
    }
    else
    {
      ScreenshotController.TakePicture(480, WinDialog.instance.screenshotImage);
    }

    yield return new WaitForSeconds(0.3f);

    SoundManager.Photo();
    pfotoEffect.SetActive(true);

    yield return new WaitForSeconds(1f);

    if (activeDialog != null)
    {
      activeDialog.Show(false);
      yield return new WaitForSeconds(0.3f);
    }

    if (CustomLevelsManager.fromEditor)
    {
      SolutionStore.SaveEditorLevelSolution();
    }

    WinDialog.instance.UpdateView();
    WinDialog.instance.dialog.Show(true);

    SoundManager.Win();
    yield return new WaitForSeconds(1.5f);
    // The win dialog becomes the Escape target only after its 1.5 s entrance.
    activeDialog = WinDialog.instance.dialog;
    SoundManager.mucikAction = SoundManager.MusikActionType.play;
  }

  void CloseActiveDialog()
  {
    SoundManager.Button();
    if (activeDialog != null)
    {
      activeDialog.Show(false);
      activeDialog = null;
    }
  }

  /// <summary>
  /// Subscribed to the end-zone event in Start.
  /// </summary>
  void OnWin(object arg)
  {
    AnalyticsController.TrackPlayerLevel();
    StartCoroutine(coWinProc());
  }

  /// <summary>
  /// Regular levels get their hint by reloading the scene with startByHint set, which Start
  /// consumes; custom levels show their help figures in place.
  /// </summary>
  IEnumerator coHint()
  {
    CloseActiveDialog();
    yield return new WaitForSeconds(0.3f);

    if (!customLevel)
    {
      GameManager.startByHint = true;
      OnRestartButton();
    }
    else
    {
      ShowCustomLevelHelp(true);
    }
  }

  /// <summary>
  /// Called after a rewarded ad; rewardedShowed lets later hint requests in this scene skip the ad.
  /// </summary>
  public void OnRewarded()
  {
    rewardedShowed = true;
    ADSManager.instance.ShiftTime();
    StartCoroutine(coHint());
  }

  public void OnHint()
  {
    SoundManager.Button();
	// The hint is free when ads are off, an ad was already watched here, or the player is premium.
	// Otherwise the rewarded-ad request dialog opens, and OnRewarded continues the hint
	// afterwards.
	if (!PlayerData.isAds.val || rewardedShowed || PlayerData.isPremium())
	{
  	    StartCoroutine(coHint());
        AnalyticsController.TrackPlayerHint();
    }
	else
		RewardedRequestDialog.instance.GetComponent<Dialog>().Show(true);
  }

  /// <summary>
  /// True shows every HelpFigure; false destroys them, as OnPlay does for a custom level.
  /// </summary>
  void ShowCustomLevelHelp(bool isShow)
  {
    HelpFigure[] helps = GameObject.FindObjectsOfType<HelpFigure>();
    foreach (HelpFigure h in helps)
    {
      if (isShow)
      {
        h.Show(isShow);
      }
      else
      {
        Destroy(h.gameObject);
      }
    }
  }

  void ShowHint()
  {
    HelpSquare[] helps = GameObject.FindObjectsOfType<HelpSquare>();
    foreach (HelpSquare h in helps)
    {
      h.Show(true);
    }
  }

  /// <summary>
  /// Run 0.1 s after Start through Invoke, so the undo history starts from the state after the
  /// level is loaded.
  /// </summary>
  void AfterStart()
  {
    UndoneManager.Reset();
    UndoneManager.Step(); 
  }

  void Start()
  {
    EventManager.Subscribe(EndGameZone.eInEndZone, OnWin);
    EventManager.Subscribe(StartPlayButton.eOnPlayButton, OnPlay);
    EventManager.Subscribe(StartPlayButton.eOnStopButton, OnStop);

    if (customLevelMode && CustomLevelsManager.tempLevelBuilder != null)
    {
      LevelLoader.LoadTempLevelBuilder();
    }

    if (customLevel)
    {
      LevelLoader.LoadCustomLevel();

      if (CustomLevelsManager.fromEditor)
      {
        CameraScale.instance.imageCustomLevel = true;
      }
      else
      {
        MotorDisable.instance.UpdateMotorsByHelp();
        CustomLevelPlayed.LoadSolution(CustomLevelsManager.curLevel.levelID);
      }
    }
    else
    {
		if (PlayerData.levelsData==null) {
			PlayerData.LoadData ();
		}

		// A tcurLevel above 0 overrides curLevel, 0 loads curLevel, and a negative value loads no
		// level.
		if (GameManager.instance != null)
      {
        if (GameManager.instance.tcurLevel > 0)
        {
          LevelLoader.LoadLevel(GameManager.instance.tcurLevel);
        }
        else if (GameManager.instance.tcurLevel == 0)
        {
          LevelLoader.LoadLevel(GameManager.curLevel);
        }
      }
    }

    if ((sandBoxMode) && (!customLevelMode))
    {
      SolutionStorage.instance.LoadSanboxAutosave();
    }


    GameManager.isBuildMode = true;
    GameManager.lockInput = false;

    // A recording still running when this scene loaded is stopped here and reported through
    // hasRecord.
    if (inRecord)
    {
      EveryPlayController.instance.StopRecord();
      inRecord = false;
      hasRecord = true;
    }
    else
    {
      hasRecord = false;
    }

    // startByHint is consumed once: the hint squares show, the restart counts as an
    // already-watched ad, and the camera frames the help area, unfreezing when done.
    if (GameManager.startByHint)
    {
      GameManager.startByHint = false;
      rewardedShowed = true;
      ShowHint();
      HelpCamera.Calculate();
      CameraScale.instance.FreezeOnSize(HelpCamera.leftUp, HelpCamera.rightDown, 0.5f, true, () => { CameraScale.instance.freezeScreen = false; });
    }
    else
    {
      CameraScale.instance.CameraStartState();
    }

    // The last opened level goes to the active pack if one is set, otherwise to the global
    // PlayerData record.
    if (GameManager.curLevelsPack == null)
    {
      PlayerData.lastOpenedLevel.val = GameManager.curLevel;
    }
    else
    {
      GameManager.curLevelsPack.lastOpenedLevel.val = GameManager.curLevel;
    }

    SoundManager.instance.PlayMusik(PlayerData.isMusik.val);

    if (InputSystem.instance != null)
    {
      InputSystem.instance.lockInput = false;
    }

    Invoke("AfterStart", 0.1f);
  }

  /// <summary>
  /// The EventManager list is static, so without these calls it would keep calling this destroyed
  /// controller after a scene change.
  /// </summary>
  void OnDestroy()
  {
    EventManager.Unsubscribe(EndGameZone.eInEndZone, OnWin);
    EventManager.Unsubscribe(StartPlayButton.eOnPlayButton, OnPlay);
    EventManager.Unsubscribe(StartPlayButton.eOnStopButton, OnStop);
  }

  public static bool inRecord = false;

  /// <summary>
  /// Escape opens pause when nothing is shown; otherwise it closes the open dialog and/or the open
  /// message, fading the scene back.
  /// </summary>
  void Update()
  {
    if (Input.GetKeyDown(KeyCode.Escape))
    {
      if ((activeDialog == null) && (activeMessage == null))
      {
        OnPauseButton();
      }
      else
      {
        if (activeDialog != null)
        {
          CloseActiveDialog();
        }

        if (activeMessage != null)
        {
          activeMessage.SetActive(false);
          activeMessage = null;
          FadeScene.instance.Fade(false);
        }
      }
    }
  }
}
