/*
 * Base controller for a scene's look-around puzzle view. Start registers the component with
 * GameManager and collects one UI child per facing direction from moveUI and gimmickUI.
 * directionCount picks which direction is shown, and depthCount picks the zoom level within it.
 * Turn and zoom handlers hide the current UI and ask cameraMove to move; OnComp(near) then shows
 * the UI for the position reached. Subclasses override Start, StoryEnd and OpenDoor, and may swap
 * the UI sets through ChangeUI.
 */
using UnityEngine;
using DG.Tweening;

//base
public class Gimmicks : MonoBehaviour {
	
	
	/// <summary>
	/// Set when the scene's puzzle is solved; OpenDoor checks it.
	/// </summary>
	[SerializeField] public bool anLockFlag;
	[SerializeField] public GameObject door;
	
	[SerializeField] private Transform moveUI;		//ドラッグ部分UIの親
	[SerializeField] private Transform gimmickUI;	//スタート部分UIの親
	[SerializeField] private Transform nowTapUI;	//タップした物のUI
	[SerializeField] private Transform nowGimmick;
	/// <summary>
	/// Index of the facing direction, shared by moveUIs, gimmickUIs and cameraMove.
	/// </summary>
	[SerializeField] public int directionCount;
	/// <summary>
	/// Zoom level inside the current direction. It is also the index of that level's child UI.
	/// </summary>
	[SerializeField] public int depthCount;
	[SerializeField] public int childCount;
	[SerializeField] public CameraMove cameraMove;	//シーン内のカメラの動き
	
	[HideInInspector] public Transform[] moveUIs;	//ドラッグ可能なUI
	[HideInInspector] public Transform[] gimmickUIs;	//ドラッグ不可能UI
	[SerializeField] public Animation anime;
	
	/// <summary>
	/// directionCount is kept, so the new arrays must have an entry at the current index; that
	/// entry is shown at once.
	/// </summary>
	public void ChangeUI(Transform move, Transform gimmick, Transform[] moves, Transform[] gimmicks){
		moveUI = move;
		gimmickUI = gimmick;
		moveUIs = moves;
		gimmickUIs = gimmicks;
		ActiveUI ();
	}
	public void InActiveUI()
	{
		moveUIs[directionCount].gameObject.SetActive(false);
		gimmickUIs[directionCount].gameObject.SetActive(false);
		Debug.Log(moveUIs[directionCount].gameObject.name);
		Debug.Log(gimmickUIs[directionCount].gameObject.name);
	}
	private void ActiveUI()
	{
		moveUIs[directionCount].gameObject.SetActive(true);
		gimmickUIs[directionCount].gameObject.SetActive(true);
	}
	virtual protected void Start () {
		// GetComponent<Gimmicks> returns the subclass instance, because subclasses derive from
		// this type.
		GameManager.Instance.gimmicks = GetComponent<Gimmicks>();
		// moveUI has one child per direction. gimmickUI needs at least as many children, because
		// the second loop uses the same count.
		childCount = moveUI.childCount;
		moveUIs = new Transform[childCount];
		gimmickUIs = new Transform[childCount];
		for(int i=0; i<childCount; i++)
		{
			moveUIs[i] = moveUI.GetChild(i);
		}
		for(int i=0; i<childCount; i++)
		{
			gimmickUIs[i] = gimmickUI.GetChild(i);
		}
	}
	virtual public void StoryEnd(){}
	
	virtual public void OnLight(){
		GameManager.Instance.OnLight();
	}
	/// <summary>
	/// If solved, this plays the default clip, hides the door and notifies GameManager; otherwise
	/// it only logs.
	/// </summary>
	virtual protected void OpenDoor(){
		if(anLockFlag){
			Debug.Log ("Open：げーむくりあ");
			anime.Play();
			door.SetActive(false);
			GameManager.Instance.OpenDoor ();
		}else{
			Debug.Log ("Look：すまほひょうじ");
		}
	}
	
	//NearButton Title 左
	public void OnNext(){
		//現在の方向UIを非表示にしてcountを変更する。
		moveUIs[directionCount].gameObject.SetActive(false);
		gimmickUIs[directionCount].gameObject.SetActive(false);
		// The index wraps with childCount, so with 4 directions, 3 goes to 0. UI is not shown
		// again here; OnComp(false) does that.
		directionCount++;
		directionCount = (int)Mathf.Repeat(directionCount, childCount);
		cameraMove.Move(directionCount);
		
	}
	
	//NearButton Untitle 左
	public void OnPrev(){
		//現在の方向UIを非表示にしてcountを変更する。
		moveUIs[directionCount].gameObject.SetActive(false);
		gimmickUIs[directionCount].gameObject.SetActive(false);
		// With 4 directions, 0 goes to -1, and Repeat turns that into 3.
		directionCount--;
		directionCount =(int)Mathf.Repeat(directionCount, childCount);
		cameraMove.Move(directionCount);
	}
	
	//NearButton Title カメラ方向
	//nowTapUIで表示するUIを配列で入れてあげて、OnBack関数で使用しているのでOnNearした時の見れるUIを入れてあげる。
	public void OnNear(){
		Debug.Log ("OnNear");
		// A true result from GameManager stops the zoom before any state changes.
		if(GameManager.Instance.MoveNear()){
			return;
		}
		moveUIs[directionCount].GetChild(depthCount).gameObject.SetActive(false);
		gimmickUIs[directionCount].GetChild(depthCount).gameObject.SetActive(false);
		depthCount++;
		// If the next level has no child UI, nowTapUI and nowGimmick keep the previous level's
		// objects.
		if( moveUIs[directionCount].childCount > depthCount ){
			nowTapUI = moveUIs[directionCount].GetChild(depthCount);
			nowGimmick = gimmickUIs[directionCount].GetChild(depthCount);
		}
		cameraMove.MoveNearBack (depthCount);
	}
	//NearButton DynamicGrid 選択したボタンが遠い時
	public void OnSelectNear(){
		Debug.Log ("OnSelectNear");
		if(GameManager.Instance.MoveNear()){
			return;
		}
		// The button name gives the target level directly, so one move can skip several levels.
		// depthCount is set only after the camera call.
		int num = int.Parse (UIButton.current.name);
		moveUIs[directionCount].GetChild(depthCount).gameObject.SetActive(false);
		gimmickUIs[directionCount].GetChild(depthCount).gameObject.SetActive(false);
		if( moveUIs[directionCount].childCount > num ){
			nowTapUI = moveUIs[directionCount].GetChild(num);
			nowGimmick = gimmickUIs[directionCount].GetChild(num);
		}
		cameraMove.MoveNearBack (num);
		depthCount = num;
	}
	//NearButton UnTitle 遠目
	public void OnBack(){
		//現在のUIを非表示
		Debug.Log ("OnBack");
		// Steps back one level and points nowTapUI and nowGimmick at that level's children, which
		// OnComp shows after the camera moves.
		depthCount--;
		if( nowTapUI ){
			nowTapUI.gameObject.SetActive(false);
		}
		if( nowGimmick ){
			nowGimmick.gameObject.SetActive(false);
		}
		//戻るUIを表示
		nowTapUI = moveUIs[directionCount].GetChild(depthCount);
		nowGimmick = gimmickUIs[directionCount].GetChild(depthCount);
		//カメラの動き
		cameraMove.MoveNearBack (depthCount);
	}
	//カメラの動きのコンプリート関数で、OnCompという関数が呼ばれる。
	//NearButton Title カメラ直立
	public void OnComp(bool near){
		// When near, only the tapped level's UI is shown. When far, the direction's parent UI is
		// shown as well as the tapped level's UI.
		if( near ){
			if( nowTapUI ){
				nowTapUI.gameObject.SetActive(true);
			}
			if( nowGimmick ){
				nowGimmick.gameObject.SetActive(true);
			}
		}
		else
		{
			//表示不可能UIを表示
			moveUIs[directionCount].gameObject.SetActive(true);
			gimmickUI.GetChild(directionCount).gameObject.SetActive(true);
			if( nowTapUI ){
				nowTapUI.gameObject.SetActive(true);
			}
			if( nowGimmick ){
				nowGimmick.gameObject.SetActive(true);
			}
		}
	}
	
}
