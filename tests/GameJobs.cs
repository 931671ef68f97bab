using System;
using System.IO;
using System.Linq;
using System.Web;
using UnityEngine;
using Xunit;

/// <summary>The game around the stages, one test for each thing it does.</summary>
public class GameJobs : GameTest
{
	[Fact]
	public void StartShowsTheTitleFromSavedProgress()
	{
		Assert.Contains("[Audio] audioBGM plays Title", Output);
		// Points show as × and three digits, so a fresh save with no points reads ×000.
		Assert.Equal("×000", Text("pointLB"));
		// The opening replay button stays off until the opening has been seen once, as the next
		// test shows it turning on.
		Assert.False(Find("opBtn").GetComponent<UIButton>().isEnabled);
		Assert.True(Shown("titleUI"));
		Assert.False(Shown("SelectUI"));

		// Saved before StartAt so the new game reads a BGM setting of 0, which the last two checks
		// expect as a muted audioBGM and an OFF label.
		PlayerPrefs.SetInt("PlayerPrefsBgm", 0);
		StartAt(4, 2, 7);
		Assert.Equal("×007", Text("pointLB"));
		Assert.True(Find("opBtn").GetComponent<UIButton>().isEnabled);
		// This plate and shadow state is the same one that clearing stage 3 leaves, when 4 is
		// saved as the cleared stage number: plate2 shows, plate3 does not, shadows1 carries the
		// grade sprite and shadows2 stays dimmed at alpha 0.88.
		Assert.True(Find("plate2").activeSelf);
		Assert.False(Find("plate3").activeSelf);
		Assert.False(Find("shadows0").activeSelf);
		Assert.Equal("stselect_grade", Sprite("shadows1"));
		Assert.Equal(0.88f, Find("shadows2").GetComponent<UISprite>().alpha);
		Assert.True(Find("audioBGM").GetComponent<AudioSource>().mute);
		Assert.Equal("OFF", Text("bgmLb"));
	}

	[Fact]
	public void FirstGameStartTellsTheOpeningThenStageSelect()
	{
		// On the very first start the opening runs; half a second lets it appear and begin typing
		// its first line.
		Run("tap GameManager.GameStart", "wait 0.5");
		Assert.True(Shown("oped"));
		Assert.Contains("[Audio] audioBGM plays Op", Output);
		// The arguments are expected then actual, so the label must be a prefix of the first line
		// while not yet all of it: the line is still typing out.
		Assert.StartsWith(Text("label"), "Opening, line 1.");
		Assert.NotEqual("Opening, line 1.", Text("label"));
		Run("tap OpEd.Next");
		Assert.Equal("Opening, line 1.", Text("label"));
		Run("tap OpEd.Next");
		Assert.NotEqual("Opening, line 2.", Text("label"));
		// Nineteen more taps reach the first picture OP_01, one more shows OP_02 and three more
		// end the opening: 2 + 19 + 1 + 3 = 25 taps in all.
		Repeat(19, "tap OpEd.Next");
		Assert.Equal("OP_01", Sprite("oped/sprite"));
		Run("tap OpEd.Next");
		Assert.Equal("OP_02", Sprite("oped/sprite"));
		Repeat(3, "tap OpEd.Next");
		Assert.False(Shown("oped"));
		Assert.True(Shown("SelectUI"));
		Assert.False(Shown("titleUI"));
		Assert.True(Find("opBtn").GetComponent<UIButton>().isEnabled);

		// The play count is saved at each start and reads 2 after this second one; only the first
		// start shows the opening.
		Restart();
		Run("tap GameManager.GameStart");
		Assert.True(Shown("SelectUI"));
		Assert.False(Shown("oped"));
		Assert.Equal(2, PlayerPrefs.GetInt("PlayerPrefsPlayCount", 0));
	}

	[Fact]
	public void ReplaysOfTheOpeningAndEndingReturnToTheTitle()
	{
		// With 12 the ending is still locked, so the tap on edBtn is refused, as the printed line
		// shows, and nothing opens; 13 allows both replays.
		StartAt(12);
		Run("tap GameManager.showED edBtn");
		Assert.Contains("button edBtn is disabled", Output);
		Assert.False(Shown("oped"));

		StartAt(13);
		Run("tap GameManager.showOP opBtn");
		// The same 25 taps as the first opening run the replay through, but a replay returns to
		// the title rather than to stage select.
		Repeat(25, "tap OpEd.Next");
		Assert.False(Shown("oped"));
		Assert.True(Shown("titleUI"));
		Assert.False(Shown("SelectUI"));
		// The ending starts on ED_01 and takes seven taps; afterward the title shows and ClearUI
		// stays hidden.
		Run("tap GameManager.showED edBtn", "wait 0.1");
		Assert.Equal("ED_01", Sprite("oped/sprite"));
		Repeat(7, "tap OpEd.Next");
		Assert.False(Shown("oped"));
		Assert.True(Shown("titleUI"));
		Assert.False(Shown("ClearUI"));
	}

	[Fact]
	public void ChoosingAStageLoadsItUnlessLocked()
	{
		// StartAt(3) leaves stage 4 locked, so selecting it loads nothing and SelectUI stays up,
		// while stage 3 loads.
		StartAt(3);
		Run("tap GameManager.GameStart", "tap GameManager.SelectStage 4");
		Assert.Null(Find("Stage4"));
		Assert.True(Shown("SelectUI"));
		Run("tap GameManager.SelectStage 3");
		Assert.True(Shown("Stage3"));
		Assert.True(Shown("StageUI"));
		Assert.False(Shown("SelectUI"));
		Assert.True(Find("dLight").GetComponent<Light>().enabled);
		// The newline pins the clip name to exactly Stage rather than a longer name; carriage
		// returns are stripped first so the check holds for either line ending.
		Assert.Contains("[Audio] audioBGM plays Stage\n", Output.Replace("\r", string.Empty));
		Assert.Contains("[GoogleAnalytics] event ステージ3 / スタート", Output);
		// The banner must be the very last thing printed once the stage is entered.
		Assert.EndsWith("[Adfurikun] banner 0 shown", Output.Trim());
	}

	[Fact]
	public void LeavingAStageUnloadsItAndResetsTheItems()
	{
		// Picking Item1 puts item_01 in slot 0; leaving must unload Stage2 and empty the slot, its
		// sprite back to clear and its value to -1.
		Enter(2);
		Pick("Item1");
		Assert.Equal("item_01", Sprite("myItemSP0"));
		Run("tap GameManager.OnBack");
		Assert.Null(Find("Stage2"));
		Assert.True(Shown("titleUI"));
		Assert.False(Shown("StageUI"));
		Assert.Equal("clear", Sprite("myItemSP0"));
		Assert.Equal(-1, GameManager.Instance.myItem[0]);
		Assert.Contains("[Audio] audioBGM plays Title", Output);
	}

	[Fact]
	public void LookingAroundTurnsAndZoomsTheCamera()
	{
		Enter(3);
		Transform camera = Find("camera").transform;
		// The first MoveNext starts a turn and hides moveUI0 at once; the second tap, made before
		// the turn ends, must not move on to view 2, so after 0.6 s view 1 shows and the camera
		// faces 90 degrees.
		Run("tap GameManager.MoveNext");
		Assert.False(Shown("moveUI0"));
		Run("tap GameManager.MoveNext", "wait 0.6");
		Assert.True(Shown("moveUI1"));
		Assert.True(Shown("gimmickUI1"));
		Assert.False(Shown("moveUI2"));
		Assert.Equal(90, camera.eulerAngles.y);

		// Going near view 1's gimmick moves the camera to height 1.5 and z 1 and swaps the back
		// button LB for BB; MoveBack undoes both.
		Run("tap Gimmicks.OnNear", "wait 0.6");
		Assert.True(Shown("moveUI1-1"));
		Assert.False(Shown("moveUI1-0"));
		Assert.True(Shown("BB"));
		Assert.False(Shown("LB"));
		Assert.Equal(1.5f + 0, camera.position.y);
		Assert.Equal(1, camera.position.z);
		Run("tap GameManager.MoveBack", "wait 0.6");
		Assert.True(Shown("moveUI1-0"));
		Assert.False(Shown("moveUI1-1"));
		Assert.True(Shown("LB"));

		Run("tap GameManager.MovePrev", "wait 0.6");
		Assert.True(Shown("moveUI0"));
		Assert.Equal(0, camera.eulerAngles.y);
		// Back at view 0, choosing near spot 2 shows moveUI0-2 and moves the camera to z 2.
		Run("tap Gimmicks.OnSelectNear 2", "wait 0.6");
		Assert.True(Shown("moveUI0-2"));
		Assert.Equal(2, camera.position.z);
	}

	[Fact]
	public void PickingUpAnItemFillsTheFirstFreeSlot()
	{
		// Picking item 6 hides both its object and its model, fills slot 0 and shows its found
		// message with chara_5 while the move buttons are hidden.
		Enter(8);
		Run("tap Item6.OnTapItem", "wait 0.1");
		Assert.False(Shown("Item6"));
		Assert.False(Shown("Item6Model"));
		Assert.Equal("item_06", Sprite("myItemSP0"));
		Assert.True(Shown("objDialog"));
		Assert.True(Shown("propParent"));
		Assert.False(Shown("moveButtons"));
		Assert.Equal("Found a remote!", Message());
		Assert.Equal("chara_5", Sprite("character"));
		Close();
		Run("tap Item12.OnTapItemCustom");
		Assert.Equal("Something lies here: item 12.", Message());
		Assert.Equal("chara_2", Sprite("character"));
		Close();
		// Two direct picks of item 0 fill slots 2 and 3, giving 6, 12, 0, 0; with no slot left at
		// -1, Item12-2 is refused and stays in the room.
		Run("call GameManager.OnTapItem 0");
		Close();
		Run("call GameManager.OnTapItem 0");
		Close();
		Run("tap Item12-2.OnTapItem");
		Assert.Equal("これ以上アイテムを持てないよ", Message());
		Assert.True(Shown("Item12-2"));
		Assert.Equal(new[] { 6, 12, 0, 0 }, GameManager.Instance.myItem);
	}

	[Fact]
	public void SelectingAnItemChecksItAndASecondTapDescribesIt()
	{
		Enter(2);
		Pick("Item1");
		// The first tap selects slot 0 and shows its check; a second tap on the same slot
		// describes the item instead.
		Run("tap GameManager.OnItemSelect 0");
		Assert.True(Shown("checks0"));
		Run("tap GameManager.OnItemSelect 0");
		Assert.Equal("It is a fork.", Message());
		Assert.Equal("chara_1", Sprite("character"));
		Close();
		// Using the fork on setTable1 spends it: the slot is cleared, its check hidden and tb1
		// shown.
		Run("tap Gimmick02.setTable1");
		Assert.Equal("clear", Sprite("myItemSP0"));
		Assert.False(Shown("checks0"));
		Assert.True(Shown("tb1"));
	}

	[Fact]
	public void AMessageTypesOutAndClosesOnTheSecondTap()
	{
		Enter(3);
		// After 0.2 s the door's message is still typing, so the first hideObjDialog tap completes
		// the text and only the second closes the box and brings back the move buttons.
		Run("tap Gimmick03.OpenDoor", "wait 0.2");
		Assert.True(Shown("textBox"));
		Assert.NotEqual("また入力装置がある\n今度はどうすれば開くんだろう", Text("textBoxLB"));
		Run("tap GameManager.hideObjDialog");
		Assert.Equal("また入力装置がある\n今度はどうすれば開くんだろう", Text("textBoxLB"));
		Assert.True(Shown("textBox"));
		Run("tap GameManager.hideObjDialog");
		Assert.False(Shown("textBox"));
		Assert.False(Shown("objDialog"));
		Assert.True(Shown("moveButtons"));
	}

	[Fact]
	public void TheStoryTalksLineByLineThenTheStageBegins()
	{
		StartAt(2);
		// Stage 1 opens with story talk over a background, the item frame hidden; it ends after
		// seven NextTalk taps (1 + 1 + 3 + 2), and the frame returns without the clock frame.
		Run("tap GameManager.GameStart", "tap GameManager.SelectStage 1", "wait 0.2");
		Assert.True(Shown("textBox"));
		Assert.True(Shown("background"));
		Assert.False(Shown("itemFrame"));
		Assert.Equal("chara_1", Sprite("character"));
		Run("tap GameManager.NextTalk");
		Assert.Equal("Where am I? This is not my room.", Text("textBoxLB"));
		Run("tap GameManager.NextTalk");
		// On the second line chara_1 is greyed; by the fifth tap chara_5 shows in white.
		Assert.Equal(Color.gray, Find("character").GetComponent<UISprite>().color);
		Assert.Equal("chara_1", Sprite("character"));
		Repeat(3, "tap GameManager.NextTalk");
		Assert.Equal("chara_5", Sprite("character"));
		Assert.Equal(Color.white, Find("character").GetComponent<UISprite>().color);
		Repeat(2, "tap GameManager.NextTalk");
		Assert.False(Shown("textBox"));
		Assert.False(Shown("background"));
		Assert.True(Shown("itemFrame"));
		Assert.False(Shown("timeFrame"));
	}

	[Fact]
	public void SettingsAndCreditsAreShownAndSavedAcrossStarts()
	{
		Run("tap GameManager.ShowSetting");
		Assert.True(Shown("setting"));
		// Each toggle turns its setting OFF: points hide pointFrame, BGM and SE mute their
		// AudioSources, and SE also sets NGUI's soundVolume to 0.
		Run("tap GameManager.onPoint", "tap GameManager.onBGM", "tap GameManager.onSE");
		Assert.Equal("OFF", Text("pLb"));
		Assert.Equal("OFF", Text("bgmLb"));
		Assert.Equal("OFF", Text("seLb"));
		Assert.False(Shown("pointFrame"));
		Assert.True(Find("audioBGM").GetComponent<AudioSource>().mute);
		Assert.True(Find("audioSE").GetComponent<AudioSource>().mute);
		Assert.Equal(0f, NGUITools.soundVolume);
		Run("tap GameManager.ShowCredit");
		Assert.False(Shown("setting"));
		Assert.True(Shown("credit"));
		Run("tap GameManager.HideCredit");
		Assert.False(Shown("credit"));

		// All three settings read back OFF after a restart; turning BGM on again unmutes audioBGM
		// at once.
		Restart();
		Assert.Equal("OFF", Text("pLb"));
		Assert.Equal("OFF", Text("bgmLb"));
		Assert.Equal("OFF", Text("seLb"));
		Assert.False(Shown("pointFrame"));
		Assert.True(Find("audioBGM").GetComponent<AudioSource>().mute);
		Run("tap GameManager.ShowSetting", "tap GameManager.onBGM", "tap GameManager.HideSetting");
		Assert.Equal("ON", Text("bgmLb"));
		Assert.False(Find("audioBGM").GetComponent<AudioSource>().mute);
		Assert.False(Shown("setting"));
	}

	[Fact]
	public void TenPointsBuyTheStageHint()
	{
		// Entering with 19 points, the hint costs 10 and leaves ×009; a second buy with 9 is
		// refused with a message and the count stays at ×009.
		Enter(3, 19);
		Run("tap GameManager.OnHint");
		Assert.True(Shown("ConfirmUI"));
		Run("tap GameManager.onConsumePoint");
		Assert.False(Shown("ConfirmUI"));
		Assert.True(Shown("HintUI"));
		Assert.Equal("Stage 3", Text("hintTLB"));
		Assert.Equal("Look closely at the room of stage 3.", Text("hintLB"));
		Assert.Equal("×009", Text("pointLB"));
		Assert.Contains("[GoogleAnalytics] event ステージヒント / ヒント3", Output);
		Run("tap GameManager.hideHint", "tap GameManager.OnHint", "tap GameManager.onConsumePoint");
		Assert.False(Shown("HintUI"));
		Assert.Equal("ヒントポイントが足りないみたい！", Message());
		Assert.Equal("×009", Text("pointLB"));
		Close();
		Run("tap GameManager.OnHint", "tap GameManager.hideConfirm");
		Assert.False(Shown("ConfirmUI"));
	}

	[Fact]
	public void AWatchedVideoGivesTheHint()
	{
		Enter(5);
		// With the network reachable the reward video plays to its end and gives the hint without
		// points; unreachable, it is refused with a message and no hint shows.
		Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		Run("tap GameManager.OnHint", "tap GameManager.onMovie");
		Assert.Contains("[Adfurikun] reward video played to its end", Output);
		Assert.True(Shown("HintUI"));
		Assert.Equal("Stage 5", Text("hintTLB"));
		Run("tap GameManager.hideHint");
		Application.internetReachability = NetworkReachability.NotReachable;
		Run("tap GameManager.OnHint", "tap GameManager.onMovie");
		Assert.False(Shown("HintUI"));
		Assert.Equal("電波が悪くてヒントを見るための\n動画が再生できないみたい！", Message());
	}

	[Fact]
	public void HintPointsAppearOnTurnsAndGivePoints()
	{
		Enter(3);
		// Both chances at 100 make a hint point and an interstitial come with the turn; the fixed
		// seed makes the hint point's later movement repeatable.
		GameManager.Instance.HPPercent = 100;
		GameManager.Instance.InterPercent = 100;
		UnityEngine.Random.InitState(1);
		Run("tap GameManager.MoveNext");
		Assert.True(Shown("hintPoint"));
		Run("wait 0.6");
		Assert.Contains("[Adfurikun] interstitial 1 shown", Output);
		Vector3 start = Find("hintPoint").transform.localPosition;
		// Over six seconds the hint point moves away from where it appeared.
		Run("wait 6");
		Assert.NotEqual(start, Find("hintPoint").transform.localPosition);
		Run("tap HintPoint.OnTap");
		Assert.False(Shown("hintPoint"));
		Assert.Equal("×001", Text("pointLB"));
		Assert.True(Shown("HintPointUI"));
		Run("tap GameManager.hideHintPoint");
		Assert.False(Shown("HintPointUI"));

		GameManager.Instance.InterPercent = -1;
		Run("tap GameManager.MoveNext", "wait 0.6");
		Assert.True(Shown("hintPoint"));
		// Left untapped for ten seconds the hint point goes away; the one after the next turn adds
		// a second point, this time without HintPointUI.
		Run("wait 10");
		Assert.False(Shown("hintPoint"));
		Run("tap GameManager.MoveNext", "wait 0.6", "tap HintPoint.OnTap");
		Assert.Equal("×002", Text("pointLB"));
		Assert.False(Shown("HintPointUI"));

		Restart();
		Assert.Equal("×002", Text("pointLB"));
		// The points survive a restart, and the flag reads 0 although 1 is given as the default,
		// so the game must have saved it.
		Assert.Equal(0, PlayerPrefs.GetInt("PlayerPrefsInitFlag", 1));
	}

	[Fact]
	public void TheLightSwitchTogglesTheRoomLight()
	{
		Enter(4);
		Run("tap Gimmicks.OnLight");
		// The scene listing marks dLight off after the first tap and on after the second.
		Assert.Contains("GameManager/dLight (off)", game.Show());
		Run("tap Gimmicks.OnLight");
		Assert.Contains("GameManager/dLight (on)", game.Show());
	}

	[Fact]
	public void AnOpenedDoorClearsTheStageAndUnlocksTheNext()
	{
		Enter(3);
		// After the code 2, 1, 6, 3 is entered and its message closed, showTablet opens the door
		// and hides the item frame and move buttons.
		Code("Gimmick03", 2, 1, 6, 3);
		Close();
		Run("tap Gimmick03.showTablet");
		Assert.Contains("[Audio] audioSE plays once doorOpenSE", Output);
		Assert.False(Shown("door"));
		Assert.False(Shown("itemFrame"));
		Assert.False(Shown("moveButtons"));
		// ClearUI appears between 0.6 and 0.8 s after the door opens, with the clear sound and
		// result music.
		Run("wait 0.6");
		Assert.False(Shown("ClearUI"));
		Run("wait 0.2");
		Assert.True(Shown("ClearUI"));
		Assert.False(Shown("StageSouzou"));
		Assert.Contains("[Audio] audioSE plays once clearSE", Output);
		Assert.Contains("[GoogleAnalytics] event ステージ3 / クリア", Output);
		Assert.Contains("[Audio] audioBGM plays Result", Output);
		Assert.EndsWith("[Adfurikun] interstitial 1 shown", Output.Trim());
		// Clearing stage 3 saves 4 as the cleared stage number, which shows plate2 and unlocks
		// stage 4 in the select screen.
		Assert.Equal(4, PlayerPrefs.GetInt("PlayerPrefsClearStageNum", 0));
		Assert.True(Find("plate2").activeSelf);
		Assert.Equal("stselect_grade", Sprite("shadows1"));

		Run("tap GameManager.OnNext");
		Assert.True(Shown("SelectUI"));
		Assert.True(Shown("plate2"));
		Assert.Null(Find("Stage3"));
		Run("tap GameManager.SelectStage 4");
		Assert.True(Shown("Stage4"));
	}

	[Fact]
	public void TheLastStageClockEndsInGameOver()
	{
		Enter(12);
		// The last stage's clock counts down from 10:00: after 599 s it reads 0:01, and at 600 s
		// it reads 0:00 and game over shows.
		Assert.Equal("10:00", Text("timeLable"));
		Run("wait 599");
		Assert.Equal("0:01", Text("timeLable"));
		Assert.False(Shown("GameOverUI"));
		Run("wait 1");
		Assert.Equal("0:00", Text("timeLable"));
		Assert.True(Shown("GameOverUI"));
		Assert.False(Shown("itemFrame"));
		Assert.Contains("[Audio] audioBGM plays GameOver", Output);
		Run("tap GameManager.OnGameOverNext");
		Assert.False(Shown("GameOverUI"));
		Assert.True(Shown("SelectUI"));
		Assert.Null(Find("Stage12"));
		Run("tap GameManager.SelectStage 12");
		Repeat(7, "tap GameManager.NextTalk");
		// While the tablet is open the clock stands still, still 10:00 five seconds later; after
		// cancelling, 600 s run it out again.
		Run("tap Gimmick12.showTablet", "wait 5");
		Assert.Equal("10:00", Text("timeLable"));
		Run("tap Gimmick12.OnCancel", "wait 600", "tap GameManager.OnGameOverTitle");
		Assert.False(Shown("GameOverUI"));
		Assert.True(Shown("titleUI"));
		// Going to the title from game over unloads the stage and turns the item frame back on.
		Assert.True(Find("itemFrame").activeSelf);
		Assert.Null(Find("Stage12"));
	}

	[Fact]
	public void TheCrossPromotionScreenLinksToTheStore()
	{
		Run("tap GameManager.showSouzouKanojo");
		Assert.True(Shown("SouzouUI"));
		Assert.Contains("[GoogleAnalytics] event 創造カノジョ確認 / タイトル画面", Output);
		Run("tap GameManager.hideSouzouKanojo");
		Assert.False(Shown("SouzouUI"));
		Run("tap GameManager.GameStart", "tap OpEd.Next");
		// The store link closes the promotion screen and opens the store address.
		Run("tap GameManager.showSouzouKanojo", "tap GameManager.LinkSouzouKanojo");
		Assert.False(Shown("SouzouUI"));
		Assert.Contains("[GoogleAnalytics] event 創造カノジョダウンロード / タイトル画面", Output);
		Assert.Contains("[Application] OpenURL https://app.example/souzou/android", Output);
	}

	[Fact]
	public void SharingPostsTheImageAndOpensLine()
	{
		string image = Path.Combine(SaveFolder, "share_logo.jpg");
		// The 0.1 s wait lets the copying go on a frame later; the share image must then sit in
		// the save folder, byte for byte as in StreamingAssets, and its path goes with the post.
		Run("tap GameManager.OnTwitter", "wait 0.1");
		Assert.Contains("[GoogleAnalytics] event シェア / ツイッター", Output);
		Assert.True(File.Exists(image));
		Assert.Equal(File.ReadAllBytes(Path.Combine(Application.streamingAssetsPath, "share_logo.jpg")), File.ReadAllBytes(image));
		Assert.Contains("[SocialConnector] Twitter post: 3D脱出ゲーム ミステリーアパートからの脱出\nAndroidアプリ配信中！", Output);
		Assert.Contains("image: " + image, Output);

		Run("tap GameManager.OnLine");
		// Substring(22) drops the "[Application] OpenURL " prefix, which is 22 characters long.
		string url = Output.Split('\n').Single(l => l.StartsWith("[Application] OpenURL ")).Substring(22).Trim();
		Assert.StartsWith("http://line.naver.jp/R/msg/text/?3D", url);
		// The text after ? is URL-encoded, so its line breaks appear as escapes, not raw newlines;
		// decoding gives back the exact message with the download link.
		Assert.DoesNotContain("\n", url);
		Assert.Equal("3D脱出ゲーム ミステリーアパートからの脱出\nAndroidアプリ配信中！\nDLはこちら→https://app.example/dl",
			HttpUtility.UrlDecode(url.Substring(url.IndexOf('?') + 1)));
	}

	[Fact]
	public void TheConfirmBoxRunsTheChosenCallback()
	{
		Enter(3);
		Dialog dialog = Find("Dialog").GetComponent<Dialog>();
		string chosen = null;
		// Both callbacks are set directly; Yes and No each run their own and close the box, and
		// the move buttons come back.
		dialog.onYes = () => chosen = "yes";
		dialog.onNo = () => chosen = "no";
		Run("call Dialog.ShowDialog Leave the room?");
		Assert.True(Shown("Dialog"));
		Assert.False(Shown("moveButtons"));
		Assert.Equal("Leave the room?", Text("textLB"));
		Run("tap Dialog.Yes");
		Assert.Equal("yes", chosen);
		Assert.False(Shown("Dialog"));
		Assert.True(Shown("moveButtons"));
		Run("call Dialog.ShowDialog Really?", "tap Dialog.No");
		Assert.Equal("no", chosen);
		Assert.False(Shown("Dialog"));
	}

	[Fact]
	public void ThePhoneKeypadWrapsItsDigits()
	{
		// Digits wrap: minus on 0 gives 9, plus twice from 0 gives 2, and plus on 9 gives 0.
		Run("call SmartPhone.SetActive true", "tap SmartPhone.OnMinus 0", "tap SmartPhone.OnPlus 1", "tap SmartPhone.OnPlus 1");
		Assert.Equal("9", Text("numLBs0"));
		Assert.Equal("2", Text("numLBs1"));
		Run("tap SmartPhone.OnPlus 0");
		Assert.Equal("0", Text("numLBs0"));
		// Hiding and showing the phone again resets digit 1 from 2 to 0.
		Run("call SmartPhone.SetActive false", "call SmartPhone.SetActive true");
		Assert.Equal("0", Text("numLBs1"));
	}
}
