/*
 * Runs a timed escape puzzle spread over a grid of rooms. A 600-second countdown starts when the
 * story ends. The player walks between rooms by pressing doors, fills slots by using held items,
 * and enters a four-digit code on a tablet to unlock the exit. Moving to another room swaps the
 * inherited Gimmicks UI arrays and CameraMove to the destination room's while keeping the current
 * facing index. The countdown pauses while the tablet is open and stops once the code is right;
 * reaching zero with the exit door still active shows game over.
 */
using UnityEngine;
using DG.Tweening;

public class Gimmick12 : Gimmicks {
	/// <summary>
	/// Remaining seconds of the countdown; Start sets it to 600.
	/// </summary>
	[SerializeField] private int rimit;
	[SerializeField] private Transform myCamera;
	/// <summary>
	/// Index into both boxRooms and cMoves of the room the camera is currently in.
	/// </summary>
	[SerializeField] private int nowRoomNum;
	[SerializeField] private int nextRoomNum;
	[SerializeField] private int doorNum;
	[SerializeField] private Room9[] boxRooms;
	[SerializeField] private CameraMove[] cMoves;
	/// <summary>
	/// Number of times item 12 has been used on the doll; at two, the dolls respond to taps.
	/// </summary>
	[SerializeField] private int eCount;
	[SerializeField] private Animator[] doll;
	[SerializeField] private Material green;
	[SerializeField] private GameObject[] piece;
	/// <summary>
	/// Count of pieces placed; once it reaches 4, OnPazzle stops accepting items.
	/// </summary>
	[SerializeField] private int pieceCount;
	[SerializeField] private UILabel[] numLabel;
	[SerializeField] private string[] st;
	[SerializeField] private GameObject tablet;
	/// <summary>
	/// The four digits chosen on the tablet, each kept in 0–9 and also used as an index into st.
	/// </summary>
	[SerializeField] private int[] input;

	protected override void Start(){
		base.Start();
		GameManager.Instance.showTalkDialog(12);
		rimit = 600;
		// 600 seconds formats as "10:00": minutes come from integer division and seconds are
		// padded to two digits.
		GameManager.Instance.timeLable.text = string.Format("{0:0}:{1:00}",rimit/60, rimit%60);
		// Resets the material that OnDoll tints green back to white.
		green.color = Color.white;
	}
	public override void StoryEnd(){
		countStart();
	}
	//ドアが押されたら。
	public void RoomMove(){
		// Stays true until the camera move's OnComplete clears it.
		GameManager.Instance.movingFlag = true;
		// Rooms form a grid three wide. From room 4, "t" leads to 1, "b" to 7, "r" to 5 and "l" to
		// 3. doorNum numbers the walls 0 top, 1 right, 2 bottom and 3 left.
		switch(UIButton.current.name){
		case "t" :
			Debug.Log ("上");
			nextRoomNum = nowRoomNum - 3;
			doorNum = 0;
			break;
		case "r" :
			Debug.Log ("右");
			nextRoomNum = nowRoomNum + 1;
			doorNum = 1;
			break;
		case "b" :
			Debug.Log ("下");
			nextRoomNum = nowRoomNum + 3;
			doorNum = 2;
			break;
		case "l" :
			Debug.Log ("左");
			nextRoomNum = nowRoomNum - 1;
			doorNum = 3;
			break;
		}
		// This must run before ChangeUI swaps the arrays, because it hides the current room's UI
		// at directionCount.
		InActiveUI();
	
		boxRooms[nextRoomNum].gameObject.SetActive(true);
		// The opposite wall is (doorNum+2) mod 4, so leaving through the right door (1) enters
		// through the left door (3). That door is hidden while the camera passes through it and
		// shown again after the move.
		boxRooms[nextRoomNum].HideDoor((int)Mathf.Repeat(doorNum+2,4));
		boxRooms[nowRoomNum].OpenDoor(doorNum);
		Vector3 nextPos = boxRooms[nextRoomNum].transform.position;
		Vector3[] pas = new Vector3[2];
		// The two-point path goes first to a point one unit below the current height, then to the
		// new room's x and z at the original height, and takes 2 seconds.
		pas[0].Set(myCamera.position.x, myCamera.position.y-1, myCamera.position.z);
		pas[1].Set(nextPos.x, myCamera.position.y, nextPos.z);
		myCamera.DOPath(pas, 2).OnComplete(()=>{
			Debug.Log("complete");
			boxRooms[nowRoomNum].doorAnimes[doorNum].transform.setNoneRotate();
			boxRooms[nowRoomNum].gameObject.SetActive(false);
			// The facing index carries over, so the new room's camera starts facing the same
			// direction as the old one.
			cameraMove = cMoves[nextRoomNum];
			cameraMove.nowDirection = cameraMove.directions[directionCount];
			ChangeUI(boxRooms[nextRoomNum].moveUI, boxRooms[nextRoomNum].gimmickUI, boxRooms[nextRoomNum].moveUIs, boxRooms[nextRoomNum].gimmickUIs);
			boxRooms[nextRoomNum].ShowDoor((int)Mathf.Repeat(doorNum+2,4));
			// nowRoomNum is updated only at the end, so the lines above still address the room
			// being left.
			nowRoomNum = nextRoomNum;
			GameManager.Instance.movingFlag = false;
		});
	}

	private void countStart(){
		// This guard keeps a second StoryEnd from stacking another repeating invoke.
		if( IsInvoking("countUP") ){
			return;
		}
		// The first tick comes after 1 second, then one every second.
		InvokeRepeating("countUP",1,1);
	}
	private void countStop(){
		CancelInvoke("countUP");
	}
	private void countUP(){
		// No time passes while the tablet is open.
		if( tablet.activeSelf ){
			return;
		}
		rimit--;
		GameManager.Instance.timeLable.text = string.Format("{0:0}:{1:00}",rimit/60, rimit%60);
		if( rimit <= 0 ){
			CancelInvoke("countUP");
			// If OpenDoor has already hidden the door, running out of time leads to nothing.
			if( !door.activeSelf ){
				return;
			}
			Debug.Log("GAME OVER");
			GameManager.Instance.GameOverUIShow();
		}
	}
	//本物の人形がタップされたら
	public void OnDoll(){
		// Once two items are in, each tap plays MoveTrigger on every doll and fades the material
		// to green over 2 seconds, then back to white.
		if( eCount >= 2 ){
			for( int i=0; i<doll.Length; i++ ){
				doll[i].SetTrigger("MoveTrigger");
			}
			green.DOColor(Color.green, 2)
				.OnComplete(()=>{
					green.color = Color.white;
				});
			return;
		}
		// Each matching tap consumes one item 12. The tap that adds the second item only shows a
		// dialog; the dolls move from the next tap on.
		if(GameManager.Instance.getSelectItem() == 12){
			Debug.Log("電池選択状態で人形を選択");
			GameManager.Instance.OnUseSelectItem();
			eCount++;
			if( eCount >=2 ){
				GameManager.Instance.showDialog("二本目の電池をセットした！これで動くはず…",0,false);
			}else{
				GameManager.Instance.showDialog("電池を一本セットした！もう一本必要みたい！",0,false);
			}
		}else{
			GameManager.Instance.showDialog("これは…おもちゃ？\n動かないみたいだけど、電池が切れてるのかな？",1,false);
		}
	}
	public void OnPazzle(){
		// Items 17 to 20 each reveal their own slot, piece 0 to 3. After four uses, this early
		// return takes over.
		if( pieceCount == 4){
			GameManager.Instance.showDialog("見つけたものは全部はめたけど…\n一か所だけ欠けている…「K」…？！",2,false);
			return;
		}
		if(GameManager.Instance.getSelectItem() == 17){
			pieceCount++;
			GameManager.Instance.OnUseSelectItem();
			GameManager.Instance.showDialog("さっき拾ったカケラがピッタリはまった！",0,false);
			piece[0].SetActive(true);
		}else if(GameManager.Instance.getSelectItem() == 18){
			pieceCount++;
			GameManager.Instance.OnUseSelectItem();
			GameManager.Instance.showDialog("さっき拾ったカケラがピッタリはまった！",0,false);
			piece[1].SetActive(true);
		}else if(GameManager.Instance.getSelectItem() == 19){
			pieceCount++;
			GameManager.Instance.OnUseSelectItem();
			GameManager.Instance.showDialog("さっき拾ったカケラがピッタリはまった！",0,false);
			piece[2].SetActive(true);
		}else if(GameManager.Instance.getSelectItem() == 20){
			pieceCount++;
			GameManager.Instance.OnUseSelectItem();
			GameManager.Instance.showDialog("さっき拾ったカケラがピッタリはまった！",0,false);
			piece[3].SetActive(true);
		}else{
			GameManager.Instance.showDialog("何かの暗号かな？\n一部が欠けているみたい",2,false);
		}
	}
	
	public void showTablet(){
		// Once the puzzle is unlocked, the tablet is not shown again and the tap opens the door
		// instead.
		if(anLockFlag){
			OpenDoor ();
			return;
		}
		Debug.Log ("showTab");
		tablet.SetActive (true);
	}
	//Tablet小
	public void OnMinus(){
		// Button names hold the digit's index, 0–3. Repeat wraps 0 down to 9, and st supplies the
		// shown text.
		int num = int.Parse(UIButton.current.name);
		input[num]--;
		input[num] = (int)Mathf.Repeat(input[num], 10);
		numLabel[num].text = st[input[num]];
	}
	public void OnPlus(){
		int num = int.Parse(UIButton.current.name);
		input[num]++;
		// Going up from 9 gives 10, which Repeat wraps to 0.
		input[num] = (int)Mathf.Repeat(input[num], 10);
		numLabel[num].text = st[input[num]];
	}
	public void OnOk(){
		// A correct code unlocks the puzzle and stops the countdown. The tablet closes whether or
		// not the code was right.
		if(input[0]==3&&input[1]==7&&input[2]==4&&input[3]==9){
			anLockFlag = true;
			countStop();
			GameManager.Instance.showDialog("やった！謎を解いた…",5,false);
			GameManager.Instance.AnswerSE();
		}else{
			GameManager.Instance.showDialog("うぅ…違うみたい…",4,false);
		}
		tablet.SetActive(false);
	}
	public void OnCancel(){
		tablet.SetActive(false);
	}
	//鍵開いてたら
	//        Open :げーむくりあ
	public void OpenDoor(){
		// This is the version showTablet calls. It plays the Open9 clip, hides the door and tells
		// GameManager the door opened.
		if(anLockFlag){
			Debug.Log ("Open：げーむくりあ");
			anime.Play("Open9");
			door.SetActive(false);
			GameManager.Instance.OpenDoor ();
		}else{
			GameManager.Instance.showDialog("この先に管理人さんが…\n急ごう！",2,false);
		}
	}
}
