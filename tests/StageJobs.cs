/*
 * Each test plays one stage from stage select through its gimmicks to the clear screen, usually
 * meeting a refusal or a wrong answer on the way. Taps reach the stage scripts as "tap
 * Class.Method arg" lines, and waits let moves and rotations finish before positions, angles,
 * sprites, textures or messages are read. Code, Use and Pick come from GameTest, and stages 7 and
 * 8 take their answers from Stages.Password7 and Stages.Password8. Stage 12 skips Enter so it can
 * count the story taps and check the clock itself.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Each stage from stage select to the clear screen, with one wrong answer.</summary>
public class StageJobs : GameTest
{
	[Fact]
	public void Stage1TabletCode()
	{
		Enter(1);
		Run("tap Gimmick01.OpenDoor");
		Assert.Equal("扉は開きそうにない\nどうにか脱出しないと・・・", Message());
		Close();
		// No digits given, so 0000 is sent: numSps0 keeps game_number00 and the code is refused.
		Code("Gimmick01");
		Assert.Equal("game_number00", Sprite("numSps0"));
		Assert.Equal("うぅ…違うみたい…", Message());
		Close();
		// Code taps OnPlus i code[i] times from 0, so the last digit gets 3 taps and numSps3 shows
		// game_number03.
		Code("Gimmick01", 1, 2, 0, 3);
		Assert.False(Shown("tablet"));
		Assert.Equal("game_number03", Sprite("numSps3"));
		Assert.Equal("やった！鍵が開いたっ！", Message());
		Escape("Gimmick01");
		// Clearing stage 1 saves 2 as the clear count.
		Assert.Equal(2, PlayerPrefs.GetInt("PlayerPrefsClearStageNum", 0));
	}

	[Fact]
	public void Stage2TableSettings()
	{
		Enter(2);
		Pick("Item1");
		Run("tap Gimmick02.eatTurkey turkeyBtn");
		Assert.Equal("美味しそうなチキン！（ぐ～）\nフォークがあれば…！！", Message());
		Close();
		// With the fork selected from slot 0 the turkey is eaten, its button and model hide, and
		// Item3 appears.
		Use(0, "tap Gimmick02.eatTurkey turkeyBtn");
		Assert.StartsWith("も、もうお腹いっぱい", Message());
		Close();
		Assert.False(Shown("turkeyBtn"));
		Assert.False(Shown("turkey"));
		Assert.True(Shown("noTurkey"));
		Assert.True(Shown("Item3"));
		Run("tap Gimmick02.moveCushion");
		Assert.Equal(0.8f, Find("cushion").transform.localPosition.x);
		Assert.True(Shown("Item2"));
		Assert.True(Shown("downBtn"));
		// These go to slots 1 and 2, behind the item still in slot 0.
		Pick("Item2", "Item3");
		Use(1, "tap Gimmick02.setTable1");
		Use(0, "tap Gimmick02.setTable1");
		Assert.Equal("Found a knife!", Message());
		Close();
		// Slots are not compacted: slot 1 stays empty, so the next Use calls pick slots 0 and 2.
		Assert.Equal(new[] { 2, -1, 3, -1 }, GameManager.Instance.myItem);
		Use(0, "tap Gimmick02.setTable2");
		Use(2, "tap Gimmick02.setTable3");
		Assert.Equal("やった！鍵が開いたみたいっ！\nこの調子でどんどんいこー！", Message());
		Escape("Gimmick02");
	}

	[Fact]
	public void Stage3ChairCushionAndCode()
	{
		Enter(3);
		// The 0.6 wait lets the chair turn finish before its 90-degree angle is read.
		Run("tap Gimmick03.RoringChair", "wait 0.6");
		Assert.Equal(90, Find("chairBase").transform.eulerAngles.y);
		Run("tap Gimmick03.moveCushion");
		Assert.Equal(0.8f, Find("cushion").transform.localPosition.x);
		Assert.False(Shown("upBtn"));
		Code("Gimmick03", 2, 1, 6, 2);
		Assert.Equal("うぅ…違うみたい…", Message());
		Close();
		Code("Gimmick03", 0, 0, 0, 1);
		Assert.Equal("やたやたっ！\n私って天才かもー！！", Message());
		Escape("Gimmick03");
	}

	[Fact]
	public void Stage4ChairCushionAndCode()
	{
		Enter(4);
		Run("tap Gimmick04.moveCushion");
		// The first tap lifts the cushion to y 1.8, the second sets it to 0.9.
		Assert.Equal(1.8f, Find("cushion").transform.localPosition.y);
		Run("tap Gimmick04.moveCushion");
		Assert.Equal(0.9f, Find("cushion").transform.localPosition.y);
		Run("tap Gimmick04.OpenDoor");
		Assert.Equal("フフフ！もうこの展開にも慣れたわっ！\n答えを探せばいいんでしょ！", Message());
		Close();
		Run("tap Gimmick04.showTablet");
		// Digit 0 gets three minus taps and digit 1 one; numSps1 reads game_number09, so a minus
		// from 0 wraps to 9.
		Repeat(3, "tap Gimmick04.OnMinus 0");
		Run("tap Gimmick04.OnMinus 1");
		Repeat(5, "tap Gimmick04.OnPlus 2");
		Repeat(2, "tap Gimmick04.OnPlus 3");
		Assert.Equal("game_number09", Sprite("numSps1"));
		Run("tap Gimmick04.OnOk");
		Assert.Equal("よーし！\nこの調子、この調子♪", Message());
		Escape("Gimmick04");
	}

	[Fact]
	public void Stage5TelevisionAndPhone()
	{
		Enter(5);
		// Fetched once and read again after each switch, so texture and enabled checks see the
		// live renderer.
		MeshRenderer screen = Find("screen").GetComponent<MeshRenderer>();
		Pick("Item6", "Item7");
		Run("tap Gimmick05.SwitchOn");
		Assert.Equal("ずいぶん古いテレビ！\n…あれれ？映らないよ～", Message());
		Close();
		Use(0, "tap Gimmick05.SwitchOn");
		Assert.True(screen.enabled);
		Assert.Equal("ch0", screen.material.mainTexture.name);
		Close();
		// Before the second item, channel 1 is refused with a message.
		Run("tap Gimmick05.SwitchOn", "tap Gimmick05.SelectChannel 1");
		Assert.Equal("あれー？\n2のチャンネルだけ映らない…", Message());
		Close();
		Use(1, "tap Gimmick05.SwitchOn");
		Assert.True(Shown("bunnyEar"));
		Close();
		Run("tap Gimmick05.SwitchOn", "tap Gimmick05.SelectChannel 1");
		// Once bunnyEar is shown, channel 1 plays ch1 and the channel dialog closes.
		Assert.Equal("ch1", screen.material.mainTexture.name);
		Assert.False(Shown("chDialog"));
		Run("tap Gimmick05.showTablet");
		Repeat(3, "tap Gimmick05.OnPlus 0");
		Run("tap Gimmick05.OnPlus 1", "tap Gimmick05.OnMinus 2");
		Assert.Equal("gimmick_st05_5", Sprite("animals2"));
		Run("tap Gimmick05.OnOk");
		Assert.Equal("やったー！イズコちゃん天才っ\nフフフ！", Message());
		Escape("Gimmick05");
		// Clearing stage 5 also brings up StageSouzou.
		Assert.True(Shown("StageSouzou"));
	}

	[Fact]
	public void Stage6PlanksBathComputerAndPictures()
	{
		Enter(6);
		Pick("Item4");
		Run("tap Gimmick06.OpenPlank");
		Assert.Equal("あれ？打ち付けられている木の釘が\n緩んでる気がする…", Message());
		Close();
		Use(0, "tap Gimmick06.OpenPlank");
		Assert.False(Shown("planks"));
		Assert.True(Shown("toiletDoorBtn"));
		// The 0.6 wait lets the move to the bath finish; draining closes the confirm dialog and
		// swaps bath1's mesh to bath2.
		Run("tap Gimmick06.OpenBathDoor", "wait 0.6", "tap Gimmick06.confirmBath", "tap Gimmick06.drainWater");
		Assert.False(Shown("confirmBathDialog"));
		Assert.Equal("bath2", Find("bath1").GetComponent<MeshFilter>().mesh.name);
		Pick("Item5");
		Run("tap GameManager.MoveBack", "wait 0.6");
		Use(0, "tap Gimmick06.confirmPC");
		MeshRenderer windows = Find("windows").GetComponent<MeshRenderer>();
		Assert.Equal("desktop", windows.material.mainTexture.name);
		Run("tap Gimmick06.TapFolder");
		Assert.Equal("hint", windows.material.mainTexture.name);
		for (int i = 0; i < 3; i++) {
			float angle = Find("arts" + i).transform.eulerAngles.z;
			Assert.NotEqual(0, angle % 360);
			// Taps needed are (360 - angle mod 360) / 90: 3 at 90 degrees, 1 at 270; the unlock
			// message confirms the pictures end upright.
			Repeat((int)(360 - angle % 360) / 90, "tap Gimmick06.RotationArt " + i);
		}
		Assert.Equal("扉のロックが外れる音がしたわ！", Message());
		Escape("Gimmick06");
	}

	[Fact]
	public void Stage7TwoTabletsInPasswordOrder()
	{
		Enter(7);
		Run("tap Gimmick07.SwitchOn");
		Assert.Equal("リモコンが必要みたい！", Message());
		Close();
		Pick("Item6");
		Use(0, "tap Gimmick07.SwitchOn");
		Assert.True(Shown("screen"));
		Close();
		Run("tap Gimmick07.showTablet 0");
		// Only the first five numbers go on tablet 0; button 2 then shows the pressed sprite.
		foreach (int number in Stages.Password7.Take(5)) {
			Run("tap Gimmick07.OnTapNumber " + number);
		}
		Assert.Equal("tablet_st07_number1", Sprite("2"));
		Run("tap Gimmick07.OnCancel", "tap Gimmick07.showTablet 1");
		Assert.True(Shown("tablets1"));
		// The rest go on tablet 1 after OnCancel, so the order runs on across both tablets and the
		// cancel does not reset it.
		foreach (int number in Stages.Password7.Skip(5)) {
			Run("tap Gimmick07.OnTapNumber " + number);
		}
		Assert.False(Shown("tablets1"));
		Assert.Equal("よーっし！\n意外と大したことなかったわねっ！", Message());
		Escape("Gimmick07");
	}

	[Fact]
	public void Stage8RemoteBatteriesAndChairs()
	{
		Enter(8);
		Run("tap Gimmick08.OpenDoor");
		Assert.Equal("入力装置の類はなし、と…", Message());
		Close();
		Pick("Item6", "Item12", "Item12-2");
		Use(0, "tap Gimmick08.SwitchOn");
		Assert.Equal("リモコンに電池をセットした！", Message());
		Close();
		// One use of the remote takes both batteries, leaving only the remote in slot 0.
		Assert.Equal(new[] { 6, -1, -1, -1 }, GameManager.Instance.myItem);
		Run("tap Gimmick08.SwitchOn");
		Assert.True(Find("screen").GetComponent<MeshRenderer>().enabled);
		Close();
		for (int chair = 0; chair < 3; chair++) {
			for (int turn = 0; turn < Stages.Password8[chair]; turn++) {
				// Chair i gets Password8[i] taps, with a 0.3 wait for each turn to finish.
				Run("tap Gimmick08.OnTapChair " + chair, "wait 0.3");
			}
		}
		Assert.Equal(270, Find("chairs1").transform.eulerAngles.y);
		Assert.Equal("よっし！ロック解除されたかも！\n残る部屋はあと4つ！！", Message());
		Escape("Gimmick08");
	}

	[Fact]
	public void Stage9GamePuzzleMemoAndCode()
	{
		Enter(9);
		Run("tap Gimmick09.OpenDoor");
		Assert.Equal("だんだん難しくなってる気がするけど、\n諦めないわ！", Message());
		Close();
		// Moving the bin hides its button and sets the rubbish to z 0.6.
		Run("tap Gimmick09.MoveRubbishBin rubbishBtn");
		Assert.False(Shown("rubbishBtn"));
		Assert.Equal(0.6f, Find("rubbish").transform.localPosition.z);
		Pick("Item8", "Item9");
		Use(0, "tap Gimmick09.SwitchOn");
		Assert.Equal("コントローラーをセット！", Message());
		Close();
		Use(1, "tap Gimmick09.SwitchOn");
		Assert.Equal("テレビをつけよう", Message());
		Close();
		Run("tap Gimmick09.OnTv");
		Assert.True(Shown("pazzle"));
		// This software gives softTexs2 and the puzzle; the one in the Rules test gives softTexs1
		// and none.
		Assert.Equal("softTexs2", Find("screen").GetComponent<MeshRenderer>().material.mainTexture.name);
		Run("tap Gimmick09.sortPazzle 0", "tap Gimmick09.sortPazzle 1", "wait 0.6");
		Assert.Equal(new Vector3(100, 0, 0), Find("pazzle/0").transform.localPosition);
		Assert.False(Shown("star"));
		Run("tap Gimmick09.showMemo");
		// The memo stays hidden until the star is shown.
		Assert.False(Shown("memo"));
		// Sorting pieces 6 and 7 completes the puzzle and shows the star.
		Run("tap Gimmick09.sortPazzle 6", "tap Gimmick09.sortPazzle 7", "wait 0.6");
		Assert.True(Shown("star"));
		Run("tap Gimmick09.hidePazzle", "tap Gimmick09.showMemo");
		Assert.True(Shown("memo"));
		Run("tap Gimmick09.hideMemo");
		Code("Gimmick09", 3, 2, 4, 2);
		Assert.Equal("あと残る部屋は3つ！\nもうすぐだっ！", Message());
		Escape("Gimmick09");
		Assert.True(Shown("StageSouzou"));
	}

	[Fact]
	public void Stage10BoomBoxChairsAndCode()
	{
		Enter(10);
		Run("tap Gimmick10.RoringBoomBox", "tap Gimmick10.PullFrontChair", "tap Gimmick10.PullBackChair");
		Assert.Equal(90, Find("boomBox").transform.eulerAngles.y);
		// Each pull moves one chair along z: the front to -1, the back to 1.
		Assert.Equal(-1, Find("chairs0").transform.localPosition.z);
		Assert.Equal(1, Find("chairs1").transform.localPosition.z);
		Assert.True(Shown("frontBtn1"));
		Assert.False(Shown("backBtn0"));
		Run("tap Gimmick10.OpenDoor");
		Assert.Equal("張り切っていくぞー！！", Message());
		Close();
		Code("Gimmick10", 2, 7, 4, 2);
		Assert.Equal("果物ばかりで楽しい部屋だったなっ♪\n次もがんばろう！", Message());
		Escape("Gimmick10");
	}

	[Fact]
	public void Stage11BatteriesColourHintAndPalette()
	{
		Enter(11);
		Assert.Contains("[Audio] audioBGM plays Stage", Output);
		Pick("Item11", "Item12");
		Run("tap Gimmick11.TapBoomBox");
		Assert.Equal("あれ？このラジカセ、電池が入ってない", Message());
		Close();
		// Slot 0 is used on plant 1, which has nothing; plant 3 then gives a battery that lands in
		// slot 2.
		Use(0, "tap Gimmick11.OnTapPlant 1");
		Assert.Equal("掘り起こしてみたけど…\n何も見つからなかった", Message());
		Close();
		Run("tap Gimmick11.OnTapPlant 3");
		Assert.Equal("あっ！何かある…\n電池を見つけた！", Message());
		Assert.Equal("chara_0", Sprite("character"));
		Close();
		Assert.Equal(new[] { 11, 12, 12, -1 }, GameManager.Instance.myItem);
		Use(1, "tap Gimmick11.TapBoomBox");
		Assert.Equal("電池1本セット！\nもう1本必要みたい", Message());
		Close();
		// The second battery completes the radio, so the next plain tap plays the hint.
		Use(2, "tap Gimmick11.TapBoomBox");
		Close();
		Run("tap Gimmick11.TapBoomBox");
		Assert.Equal("「１赤１ ２緑３ ４灰１」", Message());
		Close();
		Run("tap Gimmick11.showTablet", "tap Gimmick11.OnPlus 0", "tap Gimmick11.OnMinus 1");
		Repeat(4, "tap Gimmick11.OnPlus 2");
		// One plus on digit 0, one minus on digit 1 and four plus on digit 2; palette1 turns
		// green.
		Assert.Equal(Color.green, Find("palette1").GetComponent<UISprite>().color);
		Run("tap Gimmick11.OnOk");
		Assert.Equal("いよいよ次が最後の部屋…\n管理人さんが待つところまでもう少し！", Message());
		Escape("Gimmick11");
	}

	[Fact]
	public void Stage12RoomsDollsPiecesTabletAndEnding()
	{
		StartAt(12);
		Run("tap GameManager.GameStart", "tap GameManager.SelectStage 12", "wait 0.1");
		GameManager.Instance.HPPercent = -1;
		// The light is already off straight after stage select.
		Assert.False(Find("dLight").GetComponent<Light>().enabled);
		Assert.Contains("[Audio] audioBGM plays StageLast", Output);
		Assert.False(Shown("timeFrame"));
		// Six story taps; the clock frame appears only after them, and two seconds later it reads
		// 9:58.
		Repeat(6, "tap GameManager.NextTalk");
		Assert.True(Shown("timeFrame"));
		Run("wait 2");
		Assert.Equal("9:58", Text("timeLable"));

		Pick("Item12", "Item12-2");
		Use(0, "tap Gimmick12.OnDoll");
		Assert.Equal("電池を一本セットした！もう一本必要みたい！", Message());
		Close();
		Use(1, "tap Gimmick12.OnDoll");
		Close();
		Run("tap Gimmick12.OnDoll", "wait 1");
		// Scene.Get reads Gimmick12's field named green: its red is near 0.5 one second in and
		// back to white 1.1 seconds later.
		Material green = Scene.Get<Material>(Find("Stage12").GetComponent<Gimmick12>(), "green");
		Assert.Equal(0.5f, green.color.r, 1);
		Run("wait 1.1");
		Assert.Equal(Color.white, green.color);

		// Room4 hides, room5 shows and the camera sits at x 20 once the 2.1-second move ends.
		Run("tap GameManager.MoveNext", "wait 0.6", "tap Gimmick12.RoomMove r", "wait 2.1");
		Assert.False(Shown("room4"));
		Assert.True(Shown("room5"));
		Assert.Equal(20, Find("camera").transform.position.x);
		Pick("Item17", "Item18", "Item19", "Item20");
		for (int slot = 0; slot < 4; slot++) {
			Use(slot, "tap Gimmick12.OnPazzle");
			Close();
		}
		Assert.True(Shown("piece3"));
		Run("tap Gimmick12.OnPazzle");
		Assert.StartsWith("見つけたものは全部はめたけど", Message());
		Close();
		Run("tap Gimmick12.OpenDoor");
		Assert.Equal("この先に管理人さんが…\n急ごう！", Message());
		Close();

		string time = Text("timeLable");
		// The clock holds while the tablet is open: three seconds pass and the label is unchanged.
		Run("tap Gimmick12.showTablet", "wait 3");
		Assert.Equal(time, Text("timeLable"));
		Run("tap Gimmick12.OnPlus 0", "tap Gimmick12.OnPlus 0", "tap Gimmick12.OnPlus 0", "tap Gimmick12.OnMinus 1", "tap Gimmick12.OnMinus 1", "tap Gimmick12.OnMinus 1");
		Repeat(4, "tap Gimmick12.OnPlus 2");
		Run("tap Gimmick12.OnMinus 3");
		// Three minus taps from 0 give 7 on digit 1, the same wrap as in stage 4.
		Assert.Equal("7", Text("numLabel1"));
		Run("tap Gimmick12.OnOk");
		Assert.Equal("やった！謎を解いた…", Message());
		Close();
		Run("wait 3");
		// After the solve the clock stays stopped.
		Assert.Equal(time, Text("timeLable"));

		Run("tap Gimmick12.OpenDoor", "wait 0.8");
		Assert.True(Shown("oped"));
		Assert.Equal("ED_01", Sprite("oped/sprite"));
		// Seven Next taps run the ending from ED_01 to the clear screen, which saves 13 as the
		// clear count.
		Repeat(7, "tap OpEd.Next");
		Assert.True(Shown("ClearUI"));
		Assert.Equal(13, PlayerPrefs.GetInt("PlayerPrefsClearStageNum", 0));
		Run("tap GameManager.OnTitle");
		// Back at the title, edBtn is enabled and TitleSouzou is shown.
		Assert.True(Find("edBtn").GetComponent<UIButton>().isEnabled);
		Assert.True(Shown("TitleSouzou"));
	}
}
