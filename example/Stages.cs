using System;
using System.Linq;
using UnityEngine;

/// <summary>
/// The twelve stage scenes, registered as levels 1-12. Each has a root with its stage script,
/// moveUI and gimmickUI with four directions of three depths, a camera whose CameraMove has a pose
/// for each direction (with two depth poses), and the items its puzzle needs where the player
/// first looks (gimmickUI0-0; stage 6's screwdriver in the bath, gimmickUI0-1). The puzzle data
/// that only a scene holds is listed in README.md.
/// </summary>
public static class Stages
{
	public static readonly int[] Password7 = { 2, 5, 0, 7, 4, 12, 9, 17, 14 };
	public static readonly int[] Password8 = { 1, 3, 2 };
	public static readonly int[] Pazzles9 = { 1, 5, 6, 3, 8, 2, 0, 7 };
	public static readonly Color[] Colors11 = {
		Color.white, new Color(1, 0, 0), new Color(0, 0, 1), new Color(1, 1, 0), Color.gray, new Color(0, 0, 0), Color.green
	};
	static readonly Vector3 Turn = new Vector3(0, 90, 0);

	public static void Register()
	{
		Engine.RegisterLevel(1, () => Build<Gimmick01>(1, "numSps=4 input=4", Tablet));
		Engine.RegisterLevel(2, () => Build<Gimmick02>(2, "mesh=4", g => {
			Transform spot = Spot(g);
			Item(spot, 1);
			Scene.Replace(g, "knifeBtn", Item(spot, 2, Scene.Get<GameObject>(g, "knife")).gameObject);
			Scene.Replace(g, "SpoonBtn", Item(spot, 3).gameObject);
			Scene.Add<UIButton>(spot, "turkeyBtn");
			Scene.Set(g, "t1", -1);
			Scene.Set(g, "t2", -1);
			Scene.Set(g, "t3", -1);
			Scene.Hide(g, "knifeBtn", "SpoonBtn", "downBtn", "noTurkey", "tb1", "tb2", "tb3");
		}));
		Engine.RegisterLevel(3, () => Build<Gimmick03>(3, "numSps=4 input=4", Chair));
		Engine.RegisterLevel(4, () => Build<Gimmick04>(4, "numSps=4 input=4", Chair));
		Engine.RegisterLevel(5, () => Build<Gimmick05>(5, "ch=6 password=3 animals=3", g => {
			Item(Spot(g), 6);
			Item(Spot(g), 7);
			Scene.Get<MeshRenderer>(g, "screen").enabled = false;
			Sprites(g, "animals", "gimmick_st05_0");
			Panel(g, "smartPhone", "animals");
			Scene.Hide(g, "chDialog", "bunnyEar");
		}));
		Engine.RegisterLevel(6, () => Build<Gimmick06>(6, "arts=3 artsRotate=3", g => {
			Item(Spot(g), 4);
			Scene.Replace(g, "driverBtn", Item(Spot(g, 1), 5, Scene.Get<GameObject>(g, "driver")).gameObject);
			Scene.Get<MeshRenderer>(g, "windows").enabled = false;
			Scene.Hide(g, "toiletDoorBtn", "underPlanks", "driver", "driverBtn", "confirmBathDialog");
		}));
		Engine.RegisterLevel(7, () => Build<Gimmick07>(7, "tablets=2 input=9", g => {
			Item(Spot(g), 6);
			Scene.Set(g, "roring", Turn);
			Scene.Set(g, "password", Password7);
			GameObject[] tablets = Scene.Get<GameObject[]>(g, "tablets");
			UIButton[] buttons = Enumerable.Range(0, 18).Select(i => Scene.Add<UIButton>(tablets[i / 9].transform, i.ToString())).ToArray();
			Scene.Set(g, "numBtns", buttons);
			Scene.Set(g, "numSps", buttons.Select(b => b.gameObject.AddComponent<UISprite>()).ToArray());
			Sprites(g, "numSps", "clear");
			Scene.Hide(g, "screen", "tablets");
		}, "numBtns", "numSps"));
		Engine.RegisterLevel(8, () => Build<Gimmick08>(8, "input=3 chairs=3", g => {
			Item(Spot(g), 6);
			Item(Spot(g), 12);
			Item(Spot(g), 12, "Item12-2");
			Scene.Set(g, "password", Password8);
			Scene.Set(g, "rorings", Turn);
			Scene.Get<MeshRenderer>(g, "screen").enabled = false;
		}));
		Engine.RegisterLevel(9, () => Build<Gimmick09>(9, "softTexs=3 numSps=4 input=4", g => {
			Scene.Add<UIButton>(Spot(g), "rubbishBtn");
			Scene.Replace(g, "gcBtn", Item(Spot(g), 8).gameObject);
			Item(Spot(g), 9);
			Item(Spot(g), 10);
			Scene.Set(g, "roring", Turn);
			Scene.Set(g, "pazzles", Pazzles9.ToArray());
			Transform pazzle = Scene.Get<GameObject>(g, "pazzle").transform;
			for (int i = 0; i < 8; i++) {
				int cell = i < 4 ? i : i + 1;
				Scene.Add<UIButton>(pazzle, i.ToString()).transform.localPosition = new Vector3(cell % 3 * 100, -(cell / 3) * 100, 0);
			}
			Panel(g, "pazzle", "select", "star");
			Tablet(g);
			Scene.Get<MeshRenderer>(g, "screen").enabled = false;
			Scene.Hide(g, "gcBtn", "star", "select", "memo");
		}));
		Engine.RegisterLevel(10, () => Build<Gimmick10>(10, "chairs=2 chairPullFlags=2 backBtn=2 frontBtn=2 numSps=4 input=4", g => {
			Scene.Set(g, "roringVec", Turn);
			Scene.Set(g, "roring", Turn);
			Scene.Get<GameObject[]>(g, "backBtn")[1].SetActive(false);
			Scene.Get<GameObject[]>(g, "frontBtn")[1].SetActive(false);
			Tablet(g);
		}));
		Engine.RegisterLevel(11, () => Build<Gimmick11>(11, "colorNum=3 palette=3", g => {
			Item(Spot(g), 11);
			Item(Spot(g), 12);
			Scene.Add<UIButton>(Spot(g), "3");
			Scene.Add<UIButton>(Spot(g), "1");
			Scene.Set(g, "roring", Turn);
			Scene.Set(g, "colors", Colors11);
			Panel(g, "tablet", "palette");
			Scene.Hide(g, "emptyBoxL", "emptyBoxR");
		}));
		Engine.RegisterLevel(12, Stage12);
	}

	static GameObject Build<T>(int stage, string sizes, Action<T> setup, params string[] skip) where T : Gimmicks
	{
		GameObject root = new GameObject("Stage" + stage);
		root.SetActive(false);
		T gimmick = root.AddComponent<T>();
		Scene.Set(gimmick, "moveUI", Directions(root.transform, "moveUI", true));
		Scene.Set(gimmick, "gimmickUI", Directions(root.transform, "gimmickUI", true));
		gimmick.cameraMove = Camera(Scene.Child(root.transform, "camera"), root.transform, Vector3.zero);
		Scene.Fill(gimmick, sizes, skip.Concat(new[] { "nowTapUI", "nowGimmick" }).ToArray());
		setup(gimmick);
		root.SetActive(true);
		return root;
	}

	static void Chair(Gimmicks g)
	{
		Scene.Set(g, "roring", Turn);
		Tablet(g);
		Scene.Hide(g, "downBtn");
	}

	/// <summary>The hidden tablet of four digits, each starting at 0.</summary>
	static void Tablet(Gimmicks g)
	{
		Sprites(g, "numSps", "game_number00");
		Panel(g, "tablet", "numSps");
	}

	/// <summary>Gives each sprite of that field the sprite the scene starts it with.</summary>
	static void Sprites(Gimmicks g, string field, string spriteName)
	{
		foreach (UISprite sprite in Scene.Get<UISprite[]>(g, field)) {
			sprite.spriteName = spriteName;
		}
	}

	/// <summary>Moves the parts under the panel, which starts hidden.</summary>
	static void Panel(Gimmicks g, string panel, params string[] parts)
	{
		Scene.Group(g, panel, parts);
		Scene.Hide(g, panel);
	}

	/// <summary>The UI of four directions, each with three depths; the first of each is shown.</summary>
	static Transform Directions(Transform parent, string name, bool shown)
	{
		Transform ui = Scene.Child(parent, name).transform;
		for (int d = 0; d < 4; d++) {
			Transform direction = Scene.Child(ui, name + d, shown && d == 0).transform;
			for (int depth = 0; depth < 3; depth++) {
				Scene.Child(direction, name + d + "-" + depth, depth == 0);
			}
		}
		return ui;
	}

	/// <summary>A CameraMove on camera with a pose for each direction around at, and two depth poses under each.</summary>
	static CameraMove Camera(GameObject camera, Transform parent, Vector3 at)
	{
		CameraMove move = camera.AddComponent<CameraMove>();
		Transform poses = Scene.Child(parent, "directions").transform;
		move.directions = new Transform[4];
		for (int d = 0; d < 4; d++) {
			Transform pose = Scene.Child(poses, "direction" + d).transform;
			pose.position = at + new Vector3(0, 1.5f, 0);
			pose.eulerAngles = new Vector3(0, 90 * d, 0);
			for (int depth = 1; depth < 3; depth++) {
				Scene.Child(pose, "direction" + d + "-" + depth).transform.localPosition = new Vector3(0, 0, depth);
			}
			move.directions[d] = pose;
		}
		move.nowDirection = move.directions[0];
		camera.transform.position = move.nowDirection.position;
		return move;
	}

	static Transform Spot(Gimmicks g, int depth = 0)
	{
		return Scene.Get<Transform>(g, "gimmickUI").GetChild(0).GetChild(depth);
	}

	/// <summary>An item the player can tap, named Item(id), with its model beside it and its own pick-up text.</summary>
	static Item Item(Transform spot, int id, GameObject model = null)
	{
		return Item(spot, id, "Item" + id, model);
	}

	static Item Item(Transform spot, int id, string name, GameObject model = null)
	{
		Item item = Scene.Add<Item>(spot, name);
		Scene.Set(item, "ItemID", id);
		Scene.Set(item, "txt", "Something lies here: item " + id + ".");
		Scene.Set(item, "chara", 2);
		Scene.Set(item, "ItemObj", model ?? Scene.Child(spot, name + "Model"));
		return item;
	}

	/// <summary>
	/// Stage 12: nine Room9 rooms in a 3x3 grid (room 4, the middle, first), each with its own
	/// direction UI, four door animations and a door button (t, r, b, l) toward each neighbour; one
	/// camera with a CameraMove per room. Batteries and dolls are in room 4, pieces in room 5.
	/// </summary>
	static GameObject Stage12()
	{
		GameObject root = new GameObject("Stage12");
		root.SetActive(false);
		Gimmick12 g = root.AddComponent<Gimmick12>();
		GameObject camera = Scene.Child(root.transform, "camera");
		Room9[] rooms = new Room9[9];
		CameraMove[] moves = new CameraMove[9];
		for (int r = 0; r < 9; r++) {
			Room9 room = rooms[r] = Scene.Add<Room9>(root.transform, "room" + r, r == 4);
			room.transform.position = new Vector3(r % 3 * 10, 0, -(r / 3) * 10);
			room.moveUI = Directions(room.transform, "moveUI", r == 4);
			room.gimmickUI = Directions(room.transform, "gimmickUI", r == 4);
			room.doorAnimes = new Animation[4];
			bool[] neighbours = { r >= 3, r % 3 != 2, r < 6, r % 3 != 0 };
			for (int side = 0; side < 4; side++) {
				room.doorAnimes[side] = Scene.Add<Animation>(room.transform, "door" + "trbl"[side]);
				if (neighbours[side]) {
					Scene.Add<UIButton>(room.gimmickUI.GetChild(side).GetChild(0), "trbl"[side].ToString());
				}
			}
			moves[r] = Camera(camera, room.transform, room.transform.position);
		}
		camera.transform.position = moves[4].nowDirection.position;
		Scene.Set(g, "myCamera", camera.transform);
		Scene.Set(g, "nowRoomNum", 4);
		Scene.Set(g, "boxRooms", rooms);
		Scene.Set(g, "cMoves", moves);
		Scene.Set(g, "moveUI", rooms[4].moveUI);
		Scene.Set(g, "gimmickUI", rooms[4].gimmickUI);
		g.cameraMove = moves[4];
		Scene.Set(g, "st", Enumerable.Range(0, 10).Select(i => i.ToString()).ToArray());
		Scene.Fill(g, "doll=2 piece=4 numLabel=4 input=4", "nowTapUI", "nowGimmick");
		Item(Spot(g), 12);
		Item(Spot(g), 12, "Item12-2");
		for (int id = 17; id <= 20; id++) {
			Item(rooms[5].gimmickUI.GetChild(1).GetChild(0), id);
		}
		foreach (UILabel label in Scene.Get<UILabel[]>(g, "numLabel")) {
			label.text = "0";
		}
		Panel(g, "tablet", "numLabel");
		Scene.Hide(g, "piece");
		root.SetActive(true);
		return root;
	}
}
