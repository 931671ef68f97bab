/*
 * Builds the main scene from code in a set order. Explicit fields are set first, because
 * Scene.Fill only fills fields that are still null. Fill then makes placeholder objects under
 * GameManager. Group nests those placeholders into panels, and Hide deactivates all but the title
 * screen. The root stays inactive until the last step, so the components wake only once every
 * field is set.
 */
using System.Linq;
using UnityEngine;

/// <summary>
/// The main scene, as Unity would load it: the GameManager tagged "GameController" with every
/// serialized field given an object or a value, and only the title screen showing.
/// </summary>
public static class MainScene
{
	/// <summary>
	/// One name per item id, 0 to 20. Each name is used for the item's material, its mesh and its
	/// texts.
	/// </summary>
	static readonly string[] ItemNames = {
		"memo", "fork", "knife", "spoon", "crowbar", "screwdriver", "remote", "antenna", "controller", "game",
		"second game", "shovel", "battery", "key", "coin", "photo", "ticket", "piece A", "piece B", "piece C", "piece D"
	};

	public static void Build()
	{
		GameObject root = new GameObject("GameManager");
		root.SetActive(false);
		root.tag = "GameController";
		GameManager gm = root.AddComponent<GameManager>();

		// HintPoint is added inactive. myTrans is set before Fill so that Fill leaves it alone,
		// and the empty sizes string gives any array field length zero.
		HintPoint point = Scene.Add<HintPoint>(root.transform, "hintPoint", false);
		Scene.Set(point, "myTrans", point.transform);
		Scene.Fill(point, string.Empty);
		Scene.Set(gm, "hintPoint", point);
		OpEd oped = Scene.Add<OpEd>(root.transform, "oped", false);
		Scene.Set(oped, "opText", Enumerable.Range(1, 12).Select(i => "Opening, line " + i + ".").ToArray());
		Scene.Set(oped, "edText", new[] { "The caretaker smiles.", "The apartment lets you go.", "The end." });
		Scene.Fill(oped, string.Empty);
		Scene.Set(gm, "oped", oped);
		Scene.Fill(Scene.Add<Dialog>(root.transform, "Dialog", false), string.Empty);
		// Gives SmartPhone's nums and numLBs arrays four elements each.
		Scene.Fill(Scene.Add<SmartPhone>(root.transform, "SmartPhone", false), "nums=4 numLBs=4");

		gm.playAudio = GameManager.PlayAudio.stop;
		// Makes eight clips, each named after the PlayAudio value equal to its index, so Host.Show
		// can print the playing clip by that name.
		Scene.Set(gm, "clipBGM", Enumerable.Range(0, 8).Select(i => new AudioClip { name = ((GameManager.PlayAudio)i).ToString() }).ToArray());
		Scene.Set(gm, "URL_ANDROID", "https://app.example/android");
		Scene.Set(gm, "URL_IOS", "https://app.example/ios");
		Scene.Set(gm, "URL_SOUZOU_ANDROID", "https://app.example/souzou/android");
		Scene.Set(gm, "URL_SOUZOU_IOS", "https://app.example/souzou/ios");
		gm.HPPercent = 30;
		gm.InterPercent = 30;
		// Item id is the array index. The sprite name pads the id to two digits (id 7 gives
		// "item_07"), and materialFlag is true only for ids 17 to 20, the four pieces.
		gm.ItemDatas = ItemNames.Select((name, id) => new ItemData {
			ItemSpName = "item_" + id.ToString("D2"), materialFlag = id >= 17, material = new Material { name = name },
			ItemMesh = new Mesh { name = name }, ItemPRotate = new Vector3(0, 30, 0), ItemPScale = 1,
			ItemInfo = "It is a " + name + ".", ItemRAT = "Found a " + name + "!", ItemRAS = 5
		}).ToArray();
		Scene.Set(gm, "first", new[] { "Where am I? This is not my room.", "(The door is locked.)", "I have to get out of here!" });
		// Holds one value per line of first; eleven and last are paired with their own arrays in
		// the same way.
		Scene.Set(gm, "firstSP", new[] { 1, -1, 5 });
		Scene.Set(gm, "eleven", new[] { "Only two rooms left.", "The caretaker must be near." });
		Scene.Set(gm, "elevenSP", new[] { 2, 5 });
		Scene.Set(gm, "last", new[] { "The last floor... it is dark.", "(Something ticks in the dark.)", "Ten minutes. I can do it!" });
		Scene.Set(gm, "lastSP", new[] { 4, -1, 5 });
		Scene.Set(gm, "hintStage", Enumerable.Range(1, 12).Select(i => "Stage " + i).ToArray());
		Scene.Set(gm, "hint", Enumerable.Range(1, 12).Select(i => "Look closely at the room of stage " + i + ".").ToArray());
		// Fill runs after the Set calls above, so their values stay. Here plate gets twelve
		// placeholders and shadows four, and gimmicks is left null.
		Scene.Fill(gm, "plate=12 shadows=4 myItemSP=4 checks=4 materials=1", "gimmicks");

		Scene.Group(gm, "titleUI", "opBtn", "edBtn", "TitleSouzou");
		Scene.Group(gm, "SelectUI", "selectView", "plate", "shadows", "SelectSouzou");
		Scene.Group(gm, "moveButtons", "LB", "RB", "BB");
		Scene.Group(gm, "itemFrame", "myItemSP", "checks");
		Scene.Group(gm, "timeFrame", "timeLable");
		// moveButtons already holds LB, RB and BB, so this nests them two levels under StageUI.
		Scene.Group(gm, "StageUI", "moveButtons", "itemFrame", "timeFrame");
		Scene.Group(gm, "ClearUI", "StageSouzou");
		Scene.Group(gm, "HintUI", "hintTLB", "hintLB");
		Scene.Group(gm, "pointFrame", "pointLB");
		Scene.Group(gm, "propParent", "dMeshFilter", "dMeshRenderer", "plane12");
		Scene.Group(gm, "objDialog", "propParent");
		Scene.Group(gm, "textBox", "textB", "character", "textBoxLB", "NextButton");
		Scene.Group(gm, "setting", "pLb", "bgmLb", "seLb");
		// Hiding plate deactivates all twelve of its placeholders; BB is hidden while the rest of
		// moveButtons stays shown.
		Scene.Hide(gm, "SelectUI", "StageUI", "ClearUI", "GameOverUI", "ConfirmUI", "HintUI", "SouzouUI", "TitleSouzou",
			"SelectSouzou", "StageSouzou", "HintPointUI", "BB", "checks", "timeFrame", "objDialog", "black", "textBox",
			"hideButton", "NextButton", "background", "setting", "credit", "plate");
		foreach (UISprite shadow in Scene.Get<UISprite[]>(gm, "shadows")) {
			shadow.spriteName = "stselect_shadow";
			shadow.color = new Color(0, 0, 0);
		}
		Scene.Get<UISprite>(gm, "character").spriteName = "chara_1";
		Scene.Get<UIButton>(gm, "edBtn").isEnabled = false;
		// Activation comes last so GameManager's Awake runs with every field already filled.
		root.SetActive(true);
	}
}
