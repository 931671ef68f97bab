/*
 * Each test drives one rule or error path through the GameTest helpers: the point label cap, zoom
 * depth, hint points against the interstitial, item slot selection, and refusals in stages 2, 7,
 * 8, 9 and 12. Most tests reach a stage with Enter, then check shown objects, labels, sprites,
 * GameManager fields or printed output.
 */
using UnityEngine;
using Xunit;

/// <summary>The rules, branches and error paths that the game and its stages rest on.</summary>
public class Rules : GameTest
{
	[Fact]
	public void PointLabelShowsThreeDigitsAndStopsAt999()
	{
		// 1500 points saved: the label shows 999 while pointCount keeps 1500, so the cap is in the
		// label only.
		StartAt(1, 1, 1500);
		Assert.Equal("×999", Text("pointLB"));
		Assert.Equal(1500, GameManager.Instance.pointCount);
	}

	[Fact]
	public void ZoomIsRefusedDuringAnItemDialogAndStepsBackOneDepthAtATime()
	{
		Enter(8);
		// The item dialog is left open, so this zoom tap is refused: the view stays at depth 0 and
		// nearFlag stays false.
		Run("tap Item6.OnTapItem", "tap Gimmicks.OnNear", "wait 0.6");
		Assert.True(Shown("moveUI0-0"));
		Assert.False(GameManager.Instance.nearFlag);
		Close();
		// Two zooms reach depth 2, and each MoveBack then steps down one level: at depth 1 only BB
		// shows, at depth 0 only LB.
		Run("tap Gimmicks.OnNear", "wait 0.6", "tap Gimmicks.OnNear", "wait 0.6");
		Assert.True(Shown("moveUI0-2"));
		Run("tap GameManager.MoveBack", "wait 0.6");
		Assert.True(Shown("moveUI0-1"));
		Assert.False(Shown("LB"));
		Assert.True(Shown("BB"));
		Run("tap GameManager.MoveBack", "wait 0.6");
		Assert.True(Shown("moveUI0-0"));
		Assert.True(Shown("LB"));
		Assert.False(Shown("BB"));
	}

	[Fact]
	public void WithHintPointsOffEveryTurnShowsTheInterstitial()
	{
		// Tapped at the title before Enter, so the setting has to outlast the restart inside
		// Enter.
		Run("tap GameManager.onPoint");
		Enter(3);
		// Enter sets HPPercent to -1; with 100 a turn could offer a hint point, so its absence
		// below comes from onPoint.
		GameManager.Instance.HPPercent = 100;
		Run("tap GameManager.MoveNext", "wait 0.6");
		Assert.False(Shown("hintPoint"));
		Assert.EndsWith("[Adfurikun] interstitial 0 shown", Output.Trim());
	}

	[Fact]
	public void ATappedHintPointDoesNotCutTheNextOneShort()
	{
		Enter(3);
		GameManager.Instance.HPPercent = 100;
		// InterPercent -1 keeps the interstitial out, and the fixed seed makes the random rolls
		// repeat each run.
		GameManager.Instance.InterPercent = -1;
		UnityEngine.Random.InitState(1);
		for (int i = 0; i < 5; i++) {
			Run("tap GameManager.MoveNext", "wait 0.6", "tap HintPoint.OnTap", "tap GameManager.hideHintPoint");
		}
		// After five tapped-and-hidden hint points, one more turn and an 8-second wait must still
		// show one.
		Run("wait 3", "tap GameManager.MoveNext", "wait 8");
		Assert.True(Shown("hintPoint"));
	}

	[Fact]
	public void ItemSlotsIgnoreEmptySlotsAndMoveTheCheck()
	{
		Enter(8);
		Pick("Item6", "Item12");
		Run("tap GameManager.OnItemSelect 2");
		Assert.Equal(-1, GameManager.Instance.selectNum);
		// Slot 2 is empty with two items held, so it left selectNum at -1; choosing slot 1 after
		// slot 0 moves the check and selects item 12, picked second.
		Run("tap GameManager.OnItemSelect 0", "tap GameManager.OnItemSelect 1");
		Assert.False(Shown("checks0"));
		Assert.True(Shown("checks1"));
		Assert.Equal(12, GameManager.Instance.getSelectItem());
	}

	[Fact]
	public void Stage2EmptyTableWithNothingSelectedOnlyTalks()
	{
		Enter(2);
		Run("tap Gimmick02.setTable2");
		Assert.Equal("おけるものがない", Message());
		Assert.False(Shown("tb2"));
		Close();
		Pick("Item1");
		// The fork goes on table 2, and a bare second tap reports it, keeps tb2 hidden and puts
		// item 1 back in slot 0.
		Use(0, "tap Gimmick02.setTable2");
		Run("tap Gimmick02.setTable2");
		Assert.Equal("Found a fork!", Message());
		Assert.False(Shown("tb2"));
		Assert.Equal(1, GameManager.Instance.myItem[0]);
	}

	[Fact]
	public void Stage7RefusesASecondPressAndResetsOnAWrongOrder()
	{
		Enter(7);
		// The repeat press of 3 is refused and printed, while button 3 keeps its pressed sprites.
		Run("tap Gimmick07.showTablet 0", "tap Gimmick07.OnTapNumber 3", "tap Gimmick07.OnTapNumber 3");
		Assert.Contains("button 3 is disabled", Output);
		Assert.Equal("tablet_st07_number1", Sprite("3"));
		Assert.Equal("tablet_st07_blue_button", Find("3").GetComponent<UIButton>().normalSprite);
		// The remaining eight numbers finish a wrong order; the tablet closes, button 3 is reset
		// and enabled again, and anLockFlag stays false.
		foreach (int number in new[] { 0, 1, 2, 4, 5, 6, 7, 8 }) {
			Run("tap Gimmick07.OnTapNumber " + number);
		}
		Assert.Equal("うぅ…違うみたい…", Message());
		Assert.False(Shown("tablets0"));
		Assert.Equal("clear", Sprite("3"));
		Assert.True(Find("3").GetComponent<UIButton>().enabled);
		Assert.False(Find("Stage7").GetComponent<Gimmick07>().anLockFlag);
	}

	[Fact]
	public void Stage8NeedsExactlyTwoBatteries()
	{
		Enter(8);
		// With only one battery the remote refuses and keeps both items; a plain SwitchOn then
		// leaves the screen off.
		Pick("Item6", "Item12");
		Use(0, "tap Gimmick08.SwitchOn");
		Assert.Equal("リモコンの電池がない！\n電池が2つ必要みたい", Message());
		Close();
		Assert.Equal(new[] { 6, 12, -1, -1 }, GameManager.Instance.myItem);
		Run("tap Gimmick08.SwitchOn");
		Assert.False(Find("screen").GetComponent<MeshRenderer>().enabled);
	}

	[Fact]
	public void Stage9SecondGameOnlyHints()
	{
		Enter(9);
		Run("tap Gimmick09.MoveRubbishBin rubbishBtn");
		Pick("Item10");
		Use(0, "tap Gimmick09.SwitchOn");
		Assert.Equal("ゲームソフトをセット！", Message());
		Close();
		Run("tap Gimmick09.OnTv");
		Assert.Equal("コントローラーも必要みたい！\nゲーム機にセットしなきゃ", Message());
		Close();
		Pick("Item8");
		Use(1, "tap Gimmick09.SwitchOn", "tap Gimmick09.OnTv");
		Assert.Equal("あれ？この画面以外映らない…\n故障？他のソフトもあるかな～？", Message());
		Assert.False(Shown("pazzle"));
		Assert.Equal("softTexs1", Find("screen").GetComponent<MeshRenderer>().material.mainTexture.name);
	}

	[Fact]
	public void Stage12WrongCodeKeepsTheClockRunning()
	{
		Enter(12);
		// OK on the untouched digits is a wrong code; the tablet closes and the clock label has
		// kept moving.
		Run("tap Gimmick12.showTablet", "tap Gimmick12.OnOk");
		Assert.Equal("うぅ…違うみたい…", Message());
		Assert.Equal("9:57", Text("timeLable"));
		Assert.False(Shown("tablet"));
	}
}
