/*
 * Runs the game shell: saved settings and progress, background music and sound effects, switching
 * between the title, stage-select, stage, clear and game-over panels, and loading each stage as an
 * additive scene. Stage code drives it through public calls. Movement requests lock input with
 * movingFlag until MoveComp. Picked-up items fill four slots and open a typewriter dialog that
 * dialogFlag keeps exclusive, and story scripts advance line by line through NextTalk. Clearing
 * the newest stage raises clearNum, which unlocks the next stage button and reshapes the select
 * screen through updateSelect, while hint points, rewarded movies and interstitials gate the hint
 * panel.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class GameManager : SingletonMonoBehaviourFast<GameManager>
{
	[SerializeField] string URL_ANDROID;
	[SerializeField] string URL_IOS;
	[SerializeField] string URL_SOUZOU_ANDROID;
	[SerializeField] string URL_SOUZOU_IOS;
	[SerializeField] AdfurikunMovieRewardUtility movie;
	[SerializeField] AdfurikunUtility adfuri;
	public bool bgmFlag;
	public bool seFlag;
	/// <summary>
	/// Track currently assigned to audioBGM. ChangeBGM compares against it to skip redundant
	/// switches, and its enum value is also the index into clipBGM.
	/// </summary>
	[SerializeField] public PlayAudio playAudio;
	public enum PlayAudio
	{
		Title,
		Stage,
		StageLast,
		Result,
		GameOver,
		Op,
		Ed,
		StageSelect,
		stop
	};
	[SerializeField] AudioSource audioBGM;
	[SerializeField] AudioSource audioSE;
	[SerializeField] AudioClip[] clipBGM;
	[SerializeField] AudioClip tanaSE;
	[SerializeField] AudioClip answerSE;
	[SerializeField] AudioClip noiseSE;
	[SerializeField] AudioClip tvNoiseSE;
	[SerializeField] AudioClip clearSE;
	[SerializeField] AudioClip doorOpenSE;
	[SerializeField] AudioClip doorSE;
	[SerializeField] AudioClip missSE;
	
	[SerializeField] UIScrollView selectView;

	//現在のゲーム状態
	[SerializeField] int loadSceneNum = 0;
	/// <summary>
	/// Set by the screen transitions below and read only to label the analytics events of the
	/// Souzou panel.
	/// </summary>
	[SerializeField] int souzouNum = 0;	//0:TitleUI 1:StageSelectUI 2:ClearUI
	[SerializeField] GameObject titleUI;
	[SerializeField] GameObject SelectUI;
	[SerializeField] GameObject StageUI;
	[SerializeField] GameObject ClearUI;
	[SerializeField] GameObject GameOverUI;
	[SerializeField] GameObject ConfirmUI;
	[SerializeField] GameObject HintUI;
	//創造主
	[SerializeField] GameObject SouzouUI;
	[SerializeField] GameObject TitleSouzou;
	[SerializeField] GameObject SelectSouzou;
	[SerializeField] GameObject StageSouzou;
	//ヒント
	[SerializeField] GameObject HintPointUI;
	[SerializeField] UIButton edBtn;
	[SerializeField] UIButton opBtn;

	[SerializeField] public int playCount = 0;
	[SerializeField] public int clearNum = 0;
	[SerializeField] public Gimmicks gimmicks;
	[SerializeField] HintPoint hintPoint;
	[SerializeField] public int nearCount= 0;
	[SerializeField] public int pointCount = 0;
	/// <summary>
	/// Compared with Random.Range(0,100), which yields 0..99, using &lt;=, so a value of 30 passes
	/// on 31 of 100 rolls; InterPercent works the same way for the follow-up ad.
	/// </summary>
	[SerializeField] public int HPPercent;	//ヒントポイント出現率
	[SerializeField] public int InterPercent;	//ヒントポイント時の広告

	[SerializeField] public bool movingFlag = false;
	[SerializeField] public bool nearFlag = false;
	[SerializeField] public bool dialogFlag = false;
	[SerializeField] public bool talkEnd = false;
	[SerializeField] public bool pointFlag;
	[SerializeField] public bool initFlag;
	//移動ボタン等
	[SerializeField] public GameObject moveButtons;
	[SerializeField] public GameObject pointFrame;
	[SerializeField] GameObject LB;
	[SerializeField] GameObject RB;
	[SerializeField] GameObject BB;
	[SerializeField] GameObject itemFrame;
	//追加アイテム用
	[SerializeField] GameObject textBox;
	[SerializeField] GameObject hideButton;
	[SerializeField] GameObject NextButton;
	[SerializeField] UISprite character;
	[SerializeField] UISprite textB;
	[SerializeField] UILabel textBoxLB;
	[SerializeField] UILabel hintTLB;
	[SerializeField] UILabel hintLB;
	[SerializeField] UILabel pointLB;
	[SerializeField] ParticleSystem emit;
	[SerializeField] ParticleSystem smoke;
	
	
	//アイテム関連
	public ItemData[] ItemDatas = null;
	/// <summary>
	/// Four inventory slots holding item ids into ItemDatas, with -1 marking an empty slot;
	/// myItemSP and checks are indexed in parallel by slot.
	/// </summary>
	public int[] myItem;
	public UISprite[] myItemSP;
	public int myItemCount;
	/// <summary>
	/// Slot index of the highlighted item, or -1 when nothing is selected.
	/// </summary>
	public int selectNum;
	[SerializeField] GameObject[] checks;
	
	[SerializeField] public GameObject timeFrame;
	[SerializeField] public UILabel timeLable;

	//Dialog用
	[SerializeField] GameObject objDialog;
	[SerializeField] GameObject black;
	[SerializeField] Transform propParent;
	[SerializeField] MeshFilter dMeshFilter;
	[SerializeField] MeshRenderer dMeshRenderer;
	[SerializeField] MeshRenderer plane12;
	[SerializeField] Material[] materials;
	
	[SerializeField] public bool lightFlag;
	[SerializeField] Light dLight;
	/// <summary>
	/// plate[i] is activated once stage i+1 has been cleared.
	/// </summary>
	[SerializeField] GameObject[] plate;
	[SerializeField] Color[] doorColors;
	[SerializeField] Material door;
	
	[SerializeField] UILabel pLb;
	[SerializeField] UILabel bgmLb;
	[SerializeField] UILabel seLb;
	[SerializeField] GameObject setting;
	[SerializeField] GameObject credit;
	/// <summary>
	/// Four sprites on the select screen that updateSelect moves, recolors, fades or hides as
	/// clearNum grows.
	/// </summary>
	[SerializeField] UISprite[] shadows;
	
	[SerializeField] OpEd oped;

	//アイテムカスタマイズ用
	private string cTxt;
	/// <summary>
	/// Text and character number saved by OnTapItemCustom and used by showItemDialog when custom is
	/// true.
	/// </summary>
	private int cNum;

	//ストーリー用
	[SerializeField] bool talkFlag = false;
	/// <summary>
	/// True while the stage 12 script is playing, so storyEnd knows to reveal the timer frame.
	/// </summary>
	[SerializeField] bool stage12Flag= false;
	[SerializeField][Multiline] string[] texts;
	[SerializeField][Multiline] string[] first;
	[SerializeField][Multiline] string[] eleven;
	[SerializeField][Multiline] string[] last;

	[SerializeField][Multiline] string[] hintStage;
	[SerializeField][Multiline] string[] hint;

	[SerializeField] int[] sps;
	[SerializeField] int[] firstSP;
	[SerializeField] int[] elevenSP;
	[SerializeField] int[] lastSP;
	
	/// <summary>
	/// talkNum indexes texts and sps together, so each script array and its sprite array must have
	/// equal lengths.
	/// </summary>
	[SerializeField] int talkNum = 0;
	[SerializeField] int talkMax = 0;
	[SerializeField] float talkSpeed = 0.0f;

	[SerializeField] GameObject background;

	void Awake()
	{
		// Preferences are read first so setPoint shows the stored point count and Start sees the
		// saved flags; DOTween is initialized before any dialog tween is created.
		GetPlayerPrefs();
		//DoTween初期化
		DOTween.Init(false, true, LogBehaviour.ErrorsOnly);
		setPoint();
		movie.setMovieRewardSrcObject(this.gameObject);
	}

	void GetPlayerPrefs()
	{
		// Defaults apply on first launch: no plays, no points, only stage 1 unlocked (clearNum 1),
		// and points, the first-point notice, BGM and SE all on. Booleans are stored as 1 or 0.
		playCount = PlayerPrefs.GetInt("PlayerPrefsPlayCount", 0);
		pointCount = PlayerPrefs.GetInt("PlayerPrefsPointCount", 0);
		clearNum = PlayerPrefs.GetInt("PlayerPrefsClearStageNum", 1);
		initFlag = PlayerPrefs.GetInt("PlayerPrefsInitFlag", 1) == 1;
		pointFlag = PlayerPrefs.GetInt("PlayerPrefsPointFlag", 1) == 1;
		bgmFlag = PlayerPrefs.GetInt("PlayerPrefsBgm", 1) == 1;
		seFlag = PlayerPrefs.GetInt("PlayerPrefsSE", 1) == 1;
	}
	
	void ShowAdBanner()
	{
		adfuri.showBannerAd(0);
	}
	
	void HideAdBanner()
	{
		adfuri.hideBannerAd(0);
	}
	
	public void ShowInter ()
	{
		// With points enabled and no hint point on screen, the interstitial is replaced by a
		// chance of spawning a hint point, and only then a second chance of a delayed ad. For
		// example, HPPercent 50 and InterPercent 20 give hint points on 51% of calls and ads on
		// about 11%; if the first roll fails, nothing is shown.
		if (pointFlag && !hintPoint.gameObject.activeSelf) {
			if (Random.Range (0,100) <= HPPercent) {
				hintPoint.gameObject.SetActive(true);
				if (Random.Range (0,100) <= InterPercent) {
					Invoke("DelayShowInter",0.5f);	
				}
			}
		} else {
			// When points are off, or a hint point is already visible, an interstitial is
			// requested at once with argument 0.
			adfuri.showIntersAd(this.gameObject,0);
		}
	}
	//移動のアニメーションが終わってから
	public void DelayShowInter ()
	{
		adfuri.showIntersAd(this.gameObject,1);			
	}
	
	//時限ギミック用
	public void ShowInterResult ()
	{
		adfuri.showIntersAd(this.gameObject,1);
	}
	
	// Use this for initialization
	void Start ()
	{
		// Applies the loaded settings to the audio sources, NGUI's click volume and the three
		// ON/OFF labels before the title music starts.
		pointFrame.SetActive(pointFlag);
		
		audioBGM.mute = !bgmFlag;
		audioSE.mute = !seFlag;
		NGUITools.soundVolume = seFlag ? 1f : 0f;
		bgmLb.text = bgmFlag ? "ON" : "OFF";
		seLb.text = seFlag ? "ON" : "OFF";
		pLb.text = pointFlag ? "ON" : "OFF";
		ChangeBGM(PlayAudio.Title,true);
		
		// Sets up the empty four-slot inventory that the item methods rely on.
		OnResetItem();
		selectView.ResetPosition();
		
		// On a first launch the opening button stays disabled, and EndOped checks this to continue
		// into stage select.
		if (playCount == 0) {
			opBtn.isEnabled = false;
		}
		
		// Restores the plates of stages already cleared: clearNum 4 activates plate[0] to
		// plate[2], while clearNum 1 activates none.
		for (int i = 0, n = clearNum - 1; i < n; i++) {
			plate [i].SetActive (true);
		}
		updateSelect ();
	}

	//PlayerPref
	public void onPoint ()
	{
		// Each toggle flips its flag, applies it, updates its label and stores it as 1 or 0. These
		// SetInt calls are written out by a later PlayerPrefs.Save or by Unity on a normal quit.
		pointFlag = !pointFlag;
		
		pointFrame.SetActive(pointFlag);
		if (pointFlag) {
			pLb.text = "ON";
		} else {
			pLb.text = "OFF";
		}
		PlayerPrefs.SetInt("PlayerPrefsPointFlag", pointFlag ? 1 : 0);
	}
	public void onBGM ()
	{
		bgmFlag = !bgmFlag;

		audioBGM.mute = !bgmFlag;
		if (bgmFlag) {
			bgmLb.text = "ON";
		} else {
			bgmLb.text = "OFF";
		}
		PlayerPrefs.SetInt("PlayerPrefsBgm", bgmFlag ? 1 : 0);
	}
	public void onSE ()
	{
		seFlag = !seFlag;
		
		audioSE.mute = !seFlag;
		// NGUI's global sound volume is zeroed too, so UI button sounds follow the SE setting
		// along with audioSE.
		NGUITools.soundVolume = seFlag ? 1f : 0f;
		if (seFlag) {
			seLb.text = "ON";
		} else {
			seLb.text = "OFF";
		}
		PlayerPrefs.SetInt("PlayerPrefsSE", seFlag ? 1 : 0);
	}

	public void TanaSE ()
	{
		// All sound effects play as one-shots on the shared audioSE source, so they can overlap
		// and are all silenced by its mute flag.
		audioSE.PlayOneShot (tanaSE);
	}

	public void AnswerSE ()
	{
		audioSE.PlayOneShot (answerSE);
	}
	
	public void NoiseSE ()
	{
		audioSE.PlayOneShot (noiseSE);
	}
	
	public void TvNoiseSE ()
	{
		audioSE.PlayOneShot (tvNoiseSE);
	}
	
	public void ClearSE ()
	{
		audioSE.PlayOneShot (clearSE);
	}
	
	public void DoorSE ()
	{
		audioSE.PlayOneShot (doorSE);
	}

	public void DoorOpenSE ()
	{
		audioSE.PlayOneShot (doorOpenSE);
	}
	
	public void MissSE ()
	{
		audioSE.PlayOneShot (missSE);
	}

	public void ShowSetting ()
	{
		setting.SetActive (true);
	}

	public void HideSetting ()
	{
		setting.SetActive (false);
	}
	
	public void ShowCredit ()
	{
		// Settings is closed before the credits open, so only one of the two panels is visible.
		HideSetting ();
		credit.SetActive (true);
	}

	public void HideCredit ()
	{
		credit.SetActive (false);
	}
	
	public void ChangeBGM (PlayAudio audio,bool play)
	{
		// Asking for the current track does nothing, even if play differs, so a paused track is
		// not restarted here; PlayBGM resumes it.
		if (playAudio == audio) {
			return;
		}
		// stop pauses without changing the clip. Any other value selects clipBGM by enum order, so
		// Result (3) picks clipBGM[3].
		if (audio == PlayAudio.stop) {
			audioBGM.Pause();
		} else {
			audioBGM.clip = clipBGM [(int)audio];
			if (play) {
				audioBGM.Play ();
			} else {
				audioBGM.Pause ();
			}
		}
		playAudio = audio;
	}

	public void PlayBGM ()
	{
		// Resumes the current clip unless the state is stop.
		if (playAudio != PlayAudio.stop) {
			audioBGM.Play();
		}
	}
	
	void updateSelect ()
	{
		// Reveals the select grid in step with progress. Each case applies the whole state for its
		// clearNum, because Start calls this once with the saved value. Shadows are shifted to x
		// 225, given the grade sprite in white, faded to alpha 0.88 or 0.92, or hidden. clearNum 1
		// keeps the initial layout, and 13 also enables the ending button and both Souzou objects.
		switch (clearNum) {
		case 1:
			return;
		case 2:
			shadows [0].transform.localPositionX (225f);
			break;
		case 3:
			shadows [0].gameObject.SetActive (false);
			break;
		case 4:
			shadows [0].gameObject.SetActive (false);
			shadows [1].spriteName = "stselect_grade";
			shadows [1].color = Color.white;
			shadows [2].alpha = 0.88f;
			shadows [3].alpha = 0.92f;
			break;
		case 5:
			shadows [0].gameObject.SetActive (false);
			shadows [1].transform.localPositionX (225f);
			shadows [1].spriteName = "stselect_grade";
			shadows [1].color = Color.white;
			shadows [2].alpha = 0.88f;
			shadows [3].alpha = 0.92f;
			break;
		case 6:
			shadows [0].gameObject.SetActive (false);
			shadows [1].gameObject.SetActive (false);
			shadows [2].alpha = 0.88f;
			shadows [3].alpha = 0.92f;
			break;
		case 7:
			shadows [0].gameObject.SetActive (false);
			shadows [1].gameObject.SetActive (false);
			shadows [2].spriteName = "stselect_grade";
			shadows [2].color = Color.white;
			shadows [3].alpha = 0.88f;
			break;
		case 8:
			shadows [0].gameObject.SetActive (false);
			shadows [1].gameObject.SetActive (false);
			shadows [2].transform.localPositionX (225f);
			shadows [2].spriteName = "stselect_grade";
			shadows [2].color = Color.white;
			shadows [3].alpha = 0.88f;
			break;
		case 9:
			shadows [0].gameObject.SetActive (false);
			shadows [1].gameObject.SetActive (false);
			shadows [2].gameObject.SetActive (false);
			shadows [3].alpha = 0.88f;
			break;
		case 10:
			shadows [0].gameObject.SetActive (false);
			shadows [1].gameObject.SetActive (false);
			shadows [2].gameObject.SetActive (false);
			shadows [3].spriteName = "stselect_grade";
			shadows [3].color = Color.white;
			break;
		case 11:
			shadows [0].gameObject.SetActive (false);
			shadows [1].gameObject.SetActive (false);
			shadows [2].gameObject.SetActive (false);
			shadows [3].transform.localPositionX (225f);
			shadows [3].spriteName = "stselect_grade";
			shadows [3].color = Color.white;
			break;
		case 12:
			shadows [0].gameObject.SetActive (false);
			shadows [1].gameObject.SetActive (false);
			shadows [2].gameObject.SetActive (false);
			shadows [3].gameObject.SetActive (false);
			break;
		case 13:
			edBtn.isEnabled = true;
			shadows [0].gameObject.SetActive (false);
			shadows [1].gameObject.SetActive (false);
			shadows [2].gameObject.SetActive (false);
			shadows [3].gameObject.SetActive (false);
			TitleSouzou.SetActive (true);
			SelectSouzou.SetActive (true);
			break;
		default:
			break;
		}
	}

	public void showOP ()
	{
		// Switches to the opening or ending track before starting the OpEd sequence.
		ChangeBGM (PlayAudio.Op,true);
		oped.OpStart ();
	}
	public void showED ()
	{
		ChangeBGM (PlayAudio.Ed,true);
		oped.EdStart ();
	}

	public void EndOped (bool op)
	{
		if (op) {
			ChangeBGM (PlayAudio.StageSelect,true);
			// Only the first automatic opening goes on to stage select (the replay button is still
			// disabled then); when replayed from the title, the opening just returns.
			if (!opBtn.isEnabled) {
				opBtn.isEnabled = true;
				StageSelect();
			}
		} else {
			// After stage 12 the ending runs on top of the stage, because OpenDoor calls showED.
			// With StageUI still active it leads into the clear panel; otherwise, as when replayed
			// from the title, the music returns to the stage-select track.
			if (StageUI.activeSelf) {
				ClearUIWaitShow();
			} else {
				ChangeBGM (PlayAudio.StageSelect,true);
			}
		}
	}

	//まずOPをチェックする
	public void GameStart ()
	{
		// The count is read before it is increased, so only the very first start plays the
		// opening; Save writes it out at once.
		if (playCount == 0) {
			showOP ();
		} else {
			StageSelect ();
		}
		playCount++;
		PlayerPrefs.SetInt("PlayerPrefsPlayCount", playCount);
		PlayerPrefs.Save();
	}

	//ステージ選択へ
	public void StageSelect ()
	{
		// souzouNum 1 labels later Souzou analytics as coming from stage select; any leftover hint
		// point is hidden too.
		souzouNum = 1;
		HideAdBanner();
		ChangeBGM (PlayAudio.StageSelect,true);
		titleUI.SetActive (false);
		SelectUI.SetActive (true);

		selectView.ResetPosition();

		if (hintPoint.gameObject.activeSelf) {
			hintPoint.gameObject.SetActive (false);
		}
	}

	public void SelectStage ()
	{
		//各ステージのボタンを作っておきゲームオブジェクト名を番号にする
		//選択ステージ番号を保存
		int selectStageNum = int.Parse (UIButton.current.name);
		
		// Stages above clearNum are locked: with clearNum 3, buttons 1 to 3 load and 4 is ignored.
		if (clearNum < selectStageNum) {
			return;
		}
		SelectUI.SetActive (false);
		StageUI.SetActive (true);
		loadSceneNum = selectStageNum;
		// The stage is loaded additively at the build index equal to its number, so the persistent
		// UI stays loaded; the exits unload the same index.
		Application.LoadLevelAdditive (loadSceneNum);

		// Stage 12 starts in the dark with its own track. Unlike the other stages, it does not
		// hide timeFrame here; storyEnd shows it when the stage 12 script ends.
		if (selectStageNum != 12) {
			lightFlag = true;
			dLight.enabled = true;
			timeFrame.SetActive (false);
			ChangeBGM (PlayAudio.Stage,true);
		} else {
			lightFlag = false;
			dLight.enabled = false;
			ChangeBGM (PlayAudio.StageLast,true);
		}
		GoogleAnalytics.Client.CreateHit(GoogleAnalyticsHitType.EVENT);
		GoogleAnalytics.Client.SetEventCategory("ステージ" + loadSceneNum);
		GoogleAnalytics.Client.SetEventAction("スタート");
		GoogleAnalytics.Client.Send();
		ShowAdBanner();
	}

	
	//戻る場所を決める
	public void OnBack ()
	{
		// The three exits ignore input while a move is running, then reset the inventory and
		// unload the stage scene.
		if (movingFlag) {
			return;
		}
		souzouNum = 0;
		OnResetItem ();
		Application.UnloadLevel (loadSceneNum);
		StageUI.SetActive (false);
		titleUI.SetActive (true);
		ChangeBGM (PlayAudio.Title,true);
	}
	
	public void OnGameOverNext ()
	{
		// Hides the game-over panel first, because OnNext only hides the clear and stage panels.
		GameOverUI.SetActive (false);
		OnNext();
	}
	
	//ゲームクリア後の次へボタン
	public void OnNext ()
	{
		if (movingFlag) {
			return;
		}
		souzouNum = 1;
		OnResetItem ();
		Application.UnloadLevel (loadSceneNum);
		ClearUI.SetActive (false);
		StageUI.SetActive (false);
		SelectUI.SetActive (true);
		itemFrame.SetActive (true);
		moveButtons.SetActive (true);
		ChangeBGM (PlayAudio.StageSelect,true);
		HideAdBanner();
	}
	public void OnGameOverTitle ()
	{
		GameOverUI.SetActive (false);
		OnTitle ();
		ShowAdBanner ();
	}
	
	//次へボタン
	public void OnTitle ()
	{
		if (movingFlag) {
			return;
		}
		souzouNum = 0;
		OnResetItem ();
		Application.UnloadLevel (loadSceneNum);
		StageUI.SetActive (false);
		titleUI.SetActive (true);
		ClearUI.SetActive (false);
		itemFrame.SetActive (true);
		moveButtons.SetActive (true);
		ChangeBGM (PlayAudio.Title, true);
		ShowAdBanner ();
	}

	//次のステージを開放
	public void OpenDoor ()
	{
		// Item and movement controls are hidden at once. After 0.75 s the clear panel appears,
		// except for stage 12, which plays the ending first.
		DoorOpenSE ();
		itemFrame.SetActive (false);
		moveButtons.SetActive (false);
		if (loadSceneNum != 12) {
			Invoke ("ClearUIWaitShow", 0.75f);
		} else {
			Invoke ("showED", 0.75f);
		}
	}

	//クリアUIを表示
	void ClearUIWaitShow ()
	{
		// Stages 5 and 9 also show the Souzou object on the clear panel and set souzouNum to 2;
		// other stages hide it.
		ClearSE ();
		ClearUI.SetActive (true);
		if (loadSceneNum == 5 || loadSceneNum == 9) {
			souzouNum = 2;
			StageSouzou.SetActive (true);
		} else {
			StageSouzou.SetActive (false);
		}
		GoogleAnalytics.Client.CreateHit(GoogleAnalyticsHitType.EVENT);
		GoogleAnalytics.Client.SetEventCategory("ステージ" + loadSceneNum);
		GoogleAnalytics.Client.SetEventAction("クリア");
		GoogleAnalytics.Client.Send();
		// Progress advances only when the cleared stage is the newest unlocked one, so replaying
		// an older stage changes nothing. With clearNum 5 and stage 5 cleared, plate[4] turns on
		// and clearNum becomes 6. Clearing 12 gives 13, the cap, which updateSelect treats as
		// everything cleared.
		if (clearNum == loadSceneNum) {
			if (clearNum < 13) {
				plate [clearNum - 1].SetActive (true);
			}
			clearNum++;
			//ステージ12をクリアしても13
			clearNum = Mathf.Min (clearNum,13);
			PlayerPrefs.SetInt("PlayerPrefsClearStageNum", clearNum);
			updateSelect();
		}
		if (hintPoint.gameObject.activeSelf) {
			hintPoint.gameObject.SetActive (false);
		}
		ChangeBGM (PlayAudio.Result,true);
		
		// An interstitial is requested after every clear.
		ShowInterResult ();
	}
	
	public void GameOverUIShow ()
	{
		// An item dialog still open when the game is lost is closed and dialogFlag is cleared, so
		// it does not remain over the game-over panel.
		if (objDialog.activeSelf) {
			dialogFlag = false;
			black.SetActive (false);
			hideButton.SetActive (false);
			objDialog.SetActive (false);
			
			textBox.SetActive (false);
		}
		GameOverUI.SetActive (true);
		itemFrame.SetActive (false);
		moveButtons.SetActive (false);
		if (hintPoint.gameObject.activeSelf) {
			hintPoint.gameObject.SetActive (false);
		}
		ChangeBGM (PlayAudio.GameOver,true);
	}
	
	public void MoveNext ()
	{
		// movingFlag stays set until MoveComp clears it, so taps during a move are dropped;
		// gimmicks performs the move.
		if (movingFlag) {
			return;
		}
		movingFlag = true;
		gimmicks.OnNext ();
	}
	
	public void MovePrev ()
	{
		if (movingFlag) {
			return;
		}
		movingFlag = true;
		gimmicks.OnPrev ();
	}

	public void MoveBack ()
	{
		// nearCount counts how far the view has gone in, and back is ignored when not near.
		// Stepping back from depth 2 only decrements; from depth 1 it reaches 0, restores the left
		// and right buttons and locks input until MoveComp.
		if (movingFlag || !nearFlag) {
			return;
		}
		
		nearCount--;
		if (nearCount <= 0) {
			nearFlag = false;
			movingFlag = true;
			BB.SetActive (false);
			LB.SetActive (true);
			RB.SetActive (true);
		}
		gimmicks.OnBack ();
	}

	public bool MoveNear ()
	{
		// Returns true when the request is refused, because a move is running or a dialog is open,
		// and false when the move was taken. Each accepted call raises nearCount by one and swaps
		// the arrows for the back button.
		if (movingFlag || dialogFlag) {
			return true;
		}
		nearCount++;
		nearFlag = true;
		movingFlag = true;
		BB.SetActive (true);
		LB.SetActive (false);
		RB.SetActive (false);
		return false;
	}

	public void MoveComp ()
	{
		// Clears the move lock and tells gimmicks whether the view ended up near.
		movingFlag = false;
		gimmicks.OnComp (nearFlag);
	}

	private void OnResetItem ()
	{
		// Returns every inventory, selection and movement field to its start state and restores
		// the arrow buttons. Start calls it, and so does each exit from a stage.
		selectNum = -1;
		nearCount = 0;
		myItemCount = 0;
		myItem = new int[] {-1,-1,-1,-1};
		foreach (UISprite s in myItemSP) {
			s.spriteName = "clear";
		}
		foreach (GameObject g in checks) {
			g.SetActive (false);
		}
		ClearUI.SetActive (false);
		BB.SetActive (false);
		LB.SetActive (true);
		RB.SetActive (true);
		movingFlag = false;
		dialogFlag = false;
		nearFlag = false;
	}

	public void OnTapItemCustom (int id, string txt, int chara)
	{
		if (dialogFlag) {
			return;
		}
		
		cTxt = txt;
		cNum = chara;
		myItemCount = 0;
		// Finds the first empty slot: [3,-1,7,-1] gives slot 1. With all four slots filled, the
		// item is not stored and the method returns.
		while (myItemCount < 4) {
			if (myItem [myItemCount] == -1) {
				break;
			}
			myItemCount++;
		}
		
		if (myItemCount == 4) {
			Debug.Log ("それ以上持てません");
			return;
		}
		myItem [myItemCount] = id;
		myItemSP [myItemCount].spriteName = ItemDatas[id].ItemSpName;
		showItemDialog (id, false, true);
	}

	public bool ItemCount ()
	{
		// Returns true when at least one slot is empty, using the same scan as the tap handlers.
		int itemCount = 0;
		while (itemCount < 4) {
			if (myItem [itemCount] == -1) {
				break;
			}
			itemCount++;
		}
		
		if (itemCount == 4) {
			return false;
		} else {
			return true;
		}
	}

	public void OnTapItem (int id)
	{
		if (dialogFlag) {
			return;
		}
		
		// Same as OnTapItemCustom, except that the dialog text comes from the item's own data
		// instead of the stored custom text.
		myItemCount = 0;
		while (myItemCount < 4) {
			if (myItem [myItemCount] == -1) {
				break;
			}
			myItemCount++;
		}
		
		if (myItemCount == 4) {
			Debug.Log ("それ以上持てません");
			return;
		}
		myItem [myItemCount] = id;
		myItemSP [myItemCount].spriteName = ItemDatas[id].ItemSpName;
		showItemDialog (id, false, false);
	}

	public int getSelectItem ()
	{
		// Returns the item id in the highlighted slot, or -1 when none is selected.
		if (selectNum == -1) {
			return -1;
		}
		return myItem [selectNum];
	}

	public void OnItemSelect ()
	{
		// The slot button's name is its index 0..3. Empty slots, and taps while a dialog is open,
		// are ignored. Tapping the highlighted slot again opens its info dialog, while tapping
		// another slot moves the check mark.
		int num = int.Parse (UIButton.current.name);
		if (myItem [num] == -1) {
			return;
		}
		if (dialogFlag) {
			return;
		}
		if (selectNum != -1) {
			if (selectNum == num) {
				showItemDialog (myItem [selectNum], true, false);
				return;
			}
			checks [selectNum].gameObject.SetActive (false);	
		}
		selectNum = num;
		checks [selectNum].gameObject.SetActive (true);
	}

	public bool OnUseSelectItem ()
	{
		// Uses up the highlighted slot and returns false when nothing is selected.
		return OnUseSelectItem(selectNum);
	}

	public bool OnUseSelectItem (int useNum)
	{
		// Empties the given slot and clears the selection whichever slot was selected; -1 means
		// there is nothing to use.
		if (useNum != -1) {
			Debug.Log ("選択中");
			myItemSP [useNum].spriteName = "clear";
			checks [useNum].gameObject.SetActive (false);
			myItem [useNum] = -1;
			selectNum = -1;
			return true;
		} else {
			Debug.Log ("未選択");
			return false;
		}
	}

	private void showItemDialog (int id, bool confirm, bool custom)
	{
		// Only one dialog at a time: dialogFlag blocks re-entry until hideObjDialog clears it, and
		// the movement buttons stay hidden meanwhile.
		if (dialogFlag) {
			return;
		}
		dialogFlag = true;
		moveButtons.SetActive (false);
		black.SetActive (true);
		// Items with materialFlag are shown as a flat textured plane with zero rotation. Others
		// use their mesh, a material picked by index from materials, and their own rotation and
		// scale.
		if (ItemDatas[id].materialFlag) {
			plane12.gameObject.SetActive(true);
			dMeshRenderer.enabled = false;
			propParent.eulerAngles = Vector3.zero;
			plane12.material = ItemDatas[id].material;
		} else {
			plane12.gameObject.SetActive(false);
			dMeshRenderer.enabled = true;
			dMeshRenderer.material = materials[ItemDatas[id].ItemMaterial];
			dMeshFilter.mesh = ItemDatas[id].ItemMesh;
		propParent.localRotation = Quaternion.Euler (ItemDatas[id].ItemPRotate);
			propParent.setScaleXYZ(ItemDatas[id].ItemPScale);
		}

		// confirm shows ItemInfo as character 1, custom shows the text saved by OnTapItemCustom,
		// and otherwise the item's pick-up line is shown with its own character.
		if (confirm) {
			showDialog (ItemDatas[id].ItemInfo, 1, true);
		} else if (custom) {
			showDialog (cTxt, cNum, true);
		} else {
			showDialog (ItemDatas[id].ItemRAT, ItemDatas[id].ItemRAS, true);
		}
	}
	public void showDialog (string st, int chara, bool prop = false)
	{
		// The sprite name is built from the character number, so 3 gives chara_3.
		character.spriteName = "chara_" + chara;
		showDialog (st, prop);
	}
	
	public void showDialog (string st, bool prop = false)
	{
		talkEnd = false;
		// Typewriter effect at 0.05 s per character, so a 40-character message takes 2 s; talkEnd
		// becomes true only when the tween completes.
		float speed = st.Length * 0.05f;
		propParent.gameObject.SetActive(prop);
		
		objDialog.SetActive (true);
		hideButton.SetActive (true);
		textBox.SetActive (true);
		textBoxLB.text = string.Empty;
		
		// Tagged DialogTalks so hideObjDialog can complete it early.
		DOTween.To (() => string.Empty, x => textBoxLB.text = x, st, speed).SetEase (Ease.Linear).OnComplete (() => talkEnd = true).SetId ("DialogTalks");
	}

	public void showTalkDialog (int stage)
	{
		itemFrame.SetActive (false);
		background.SetActive(true);
		textBox.SetActive (true);
		NextButton.SetActive (true);
		textBoxLB.text = string.Empty;
		
		// Only stages 1, 11 and 12 have scripts. Each resets talkNum and selects the matching text
		// and sprite arrays, while any other value keeps the previous ones.
		switch (stage) {
		case 1:
			stage12Flag = false;
			texts = first;
			talkMax = texts.Length;
			talkNum = 0;
			sps = firstSP;
			break;
		case 11:
			stage12Flag = false;
			texts = eleven;
			talkMax = texts.Length;
			talkNum = 0;
			sps = elevenSP;
			break;
		case 12:
			stage12Flag = true;
			texts = last;
			talkMax = texts.Length;
			talkNum = 0;
			sps = lastSP;
			break;
		}
		
		NextTalk ();
	}
	
	public void NextTalk ()
	{
		// One tap per step. If a line is still typing, the tap completes it and the completion
		// callback advances talkNum; the next tap types the following line. After the last line
		// the story closes.
		if (talkNum >= talkMax) {
			storyEnd();
		} else {
			if (talkFlag) {
				DOTween.Complete ("story");
			} else {
				talkFlag = true;
				
				// Lines type at 0.065 s per character. A sprite value of -1 greys out the current
				// character instead of changing it.
				talkSpeed = texts[talkNum].Length * 0.065f;
				if (sps[talkNum] != -1) {
					character.color = Color.white;
					character.spriteName = "chara_"+sps[talkNum];
				} else {	
					character.color = Color.gray;
				}
				DOTween.To (() => string.Empty, x => textBoxLB.text = x, texts [talkNum], talkSpeed).SetEase (Ease.Linear).OnComplete (storyComp).SetId ("story");	
			}
		}
	}
	
	void storyComp ()
	{
		// Runs on completion, whether natural or forced, so talkNum advances once per line.
		talkNum++;
		talkFlag = false;
	}
	
	void storyEnd ()
	{
		// Returns early if the text box is already hidden, so extra taps after the end do not call
		// gimmicks.StoryEnd again.
		if (!textBox.activeSelf) {
			return;
		}
		gimmicks.StoryEnd ();
		character.color = Color.white;
		textBox.SetActive (false);
		NextButton.SetActive (false);
		background.SetActive(false);
		itemFrame.SetActive (true);
		if (stage12Flag) {
			timeFrame.SetActive (true);
		}
	}
	
	public void hideObjDialog ()
	{
		// A tap while text is typing only completes it; a tap after talkEnd closes the dialog and
		// shows the movement buttons again.
		if (!talkEnd) {
			DOTween.Complete ("DialogTalks");
			return;
		}
		
		dialogFlag = false;
		black.SetActive (false);
		moveButtons.SetActive (true);
		hideButton.SetActive (false);
		objDialog.SetActive (false);
		textBox.SetActive (false);
	}
	
	public void OnLight ()
	{
		// Toggles the directional light; SelectStage sets its starting state for each stage.
		lightFlag = !lightFlag;
		dLight.enabled = lightFlag;
	}

	public void addPoint (Vector3 vec)
	{
		// Emits 10 particles at the given x and y, adds one point and stores it. The first point
		// ever also opens the hint-point panel once and stores initFlag as 0.
		emit.transform.positionXY (vec);
		emit.Emit(10);
		
		pointCount++;
		setPoint ();
		if (initFlag) {
			initFlag = false;
			HintPointUI.SetActive(true);
			PlayerPrefs.SetInt("PlayerPrefsInitFlag", 0);
			PlayerPrefs.Save();
		}
	}
	
	public void hideHintPoint ()
	{
		HintPointUI.SetActive(false);
	}

	void setPoint ()
	{
		// Pads to three digits, so 7 shows as ×007. Counts of 999 or more display as ×999 while
		// the stored count keeps its real value.
		if (pointCount >= 999) {
			pointLB.text = "×999";
		} else {
			pointLB.text = "×" + string.Format("{0:D3}",pointCount);
		}
		PlayerPrefs.SetInt("PlayerPrefsPointCount", pointCount);
	}
	
	public void hideConfirm ()
	{
		ConfirmUI.SetActive (false);
	}
	
	public void OnHint ()
	{
		ConfirmUI.SetActive (true);
	}
	
	public void onMovie ()
	{
		ConfirmUI.SetActive (false);
		// Plays the reward movie only when a network is reachable and a movie is prepared; either
		// failure shows the same message as character 3.
		if (Application.internetReachability != NetworkReachability.NotReachable) {
			if (movie.isPreparedMovieReward ()) {
				movie.playMovieReward ();
			} else {
				showDialog ("電波が悪くてヒントを見るための\n動画が再生できないみたい！", 3, false);
			}
		} else {
				showDialog ("電波が悪くてヒントを見るための\n動画が再生できないみたい！", 3, false);
		}
	}
	
	public void onConsumePoint ()
	{
		ConfirmUI.SetActive (false);
		
		// A hint costs 10 points: 12 points leave 2, and 9 points show a message instead.
		if (pointCount >= 10) {
			pointCount -= 10;
			setPoint ();
			showHint ();
		} else {
			showDialog ("ヒントポイントが足りないみたい！", 3, false);
		}
	}
	
	public void showHint ()
	{
		HintUI.SetActive (true);
		// Hint arrays start at 0 while stages start at 1, so stage 1 uses element 0.
		hintTLB.text = hintStage [loadSceneNum - 1];
		hintLB.text = hint [loadSceneNum - 1];
		GoogleAnalytics.Client.CreateHit(GoogleAnalyticsHitType.EVENT);
		GoogleAnalytics.Client.SetEventCategory("ステージヒント");
		GoogleAnalytics.Client.SetEventAction("ヒント" + loadSceneNum);
		GoogleAnalytics.Client.Send();
	}

	public void showSmoke (Vector3 vec)
	{
		smoke.transform.positionXY (vec);
		smoke.Emit(8);
	}

	public void hideHint ()
	{
		HintUI.SetActive (false);
	}

	void MovieRewardCallback(System.Collections.ArrayList vars)
	{
		// The list carries the status code, app id and reward name in that order. Only
		// FinishedPlaying opens the hint; the other statuses do nothing.
		int status = (int)vars [0];
		string appId = (string)vars [1];
		string rewardName = (string)vars [2];
		
		AdfurikunMovieRewardUtility.ADF_MovieStatus movieStatus = (AdfurikunMovieRewardUtility.ADF_MovieStatus)status;
		
		switch (movieStatus) {
		case AdfurikunMovieRewardUtility.ADF_MovieStatus.PrepareSuccess:
			break;
		case AdfurikunMovieRewardUtility.ADF_MovieStatus.StartPlaying:
			break;
		case AdfurikunMovieRewardUtility.ADF_MovieStatus.FinishedPlaying:
			showHint ();
			break;
		case AdfurikunMovieRewardUtility.ADF_MovieStatus.FailedPlaying:
			break;
		case AdfurikunMovieRewardUtility.ADF_MovieStatus.AdClose:
			break;
		default:
			break;
		}
	}
	
	public void showSouzouKanojo ()
	{
		GoogleAnalytics.Client.CreateHit(GoogleAnalyticsHitType.EVENT);
		GoogleAnalytics.Client.SetEventCategory("創造カノジョ確認");
		// souzouNum 0, 1 or 2 selects the screen label for the event; other values set no action.
		switch (souzouNum) {
		case 0:
			GoogleAnalytics.Client.SetEventAction("タイトル画面");
			break;
		case 1:
			GoogleAnalytics.Client.SetEventAction("ステージ選択画面");
			break;
		case 2:
			GoogleAnalytics.Client.SetEventAction("クリア画面");
			break;
		}
		GoogleAnalytics.Client.Send();
		SouzouUI.SetActive (true);
	}
	public void hideSouzouKanojo ()
	{
		SouzouUI.SetActive (false);
	}	
	
	public void LinkSouzouKanojo ()
	{
		SouzouUI.SetActive(false);
		GoogleAnalytics.Client.CreateHit(GoogleAnalyticsHitType.EVENT);
		GoogleAnalytics.Client.SetEventCategory("創造カノジョダウンロード");
		switch (souzouNum) {
		case 0:
			GoogleAnalytics.Client.SetEventAction("タイトル画面");
			break;
		case 1:
			GoogleAnalytics.Client.SetEventAction("ステージ選択画面");
			break;
		case 2:
			GoogleAnalytics.Client.SetEventAction("クリア画面");
			break;
		}
		GoogleAnalytics.Client.Send();
		// Closes the panel and records which screen it was opened from before opening
		// URL_SOUZOU_ANDROID.
		Application.OpenURL (URL_SOUZOU_ANDROID);
		
	}

	public void OnTwitter (){
		// Shares run as coroutines so they can wait for the end of the frame; the analytics event
		// is sent right away.
		StartCoroutine("PostTwitterImage");
		GoogleAnalytics.Client.CreateHit(GoogleAnalyticsHitType.EVENT);
		GoogleAnalytics.Client.SetEventCategory("シェア");
		GoogleAnalytics.Client.SetEventAction("ツイッター");
		GoogleAnalytics.Client.Send();
	}
	public void OnLine (){
		StartCoroutine("PostLineImage");
		GoogleAnalytics.Client.CreateHit(GoogleAnalyticsHitType.EVENT);
		GoogleAnalytics.Client.SetEventCategory("シェア");
		GoogleAnalytics.Client.SetEventAction("LINE");
		GoogleAnalytics.Client.Send();
	}

	private IEnumerator PostTwitterImage(){
		yield return new WaitForEndOfFrame ();
		string fileName = "/share_logo.jpg";
		string shareText = "3D脱出ゲーム ミステリーアパートからの脱出\nAndroidアプリ配信中！\nDLはこちら→https://app.example/dl";
		string filePath = Application.persistentDataPath + fileName;
		// Copies the share image once from StreamingAssets into persistentDataPath. WWW is used
		// because on Android StreamingAssets sits inside the package and cannot be read with
		// System.IO, and SocialConnector is then given a plain file path.
		if (!System.IO.File.Exists(filePath)) {
			WWW www = new WWW (Application.streamingAssetsPath + fileName);
			yield return www;
			System.IO.File.WriteAllBytes (filePath, www.bytes);
		}
		SocialConnector.PostMessage (SocialConnector.ServiceType.Twitter, shareText, string.Empty, filePath);
	}
	private IEnumerator PostLineImage(){
		yield return new WaitForEndOfFrame ();
		string shareText = "3D脱出ゲーム ミステリーアパートからの脱出\nAndroidアプリ配信中！\nDLはこちら→https://app.example/dl";
		// The message is URL-escaped as UTF-8, appended to the LINE share address and opened as a
		// URL.
		Application.OpenURL ("http://line.naver.jp/R/msg/text/?" + WWW.EscapeURL (shareText, System.Text.Encoding.UTF8));
	}
}
