/*
 * Holds one grid room's per-direction UI, built from children at Start as Gimmicks does. It also
 * holds the room's door animations, which Gimmick12 plays, hides and shows by wall number (0 top,
 * 1 right, 2 bottom, 3 left).
 */
using UnityEngine;

public class Room9 : MonoBehaviour {
	
	[SerializeField] public int childCount;
	[SerializeField] public Transform moveUI;	//ドラッグUIの親
	[SerializeField] public Transform gimmickUI;//スタートUIの親
	[HideInInspector] public Transform[] moveUIs;	//ドラッグUI
	[HideInInspector] public Transform[] gimmickUIs;	//スタートUI
	[SerializeField] public Animation[] doorAnimes;	//ドアアニメ
	
	void Start(){
		// gimmickUI needs at least as many children as moveUI.
		childCount = moveUI.childCount;
		moveUIs = new Transform[childCount];
		gimmickUIs = new Transform[childCount];
		for(int i=0; i<childCount; i++){
			moveUIs[i] = moveUI.GetChild(i);
		}
		for(int i=0; i<childCount; i++){
			gimmickUIs[i] = gimmickUI.GetChild(i);
		}
	}
	
	public void OpenDoor(int num){
		doorAnimes[num].Play();
	}
	
	public void HideDoor(int num){
		doorAnimes[num].gameObject.SetActive(false);
	}
	
	public void ShowDoor(int num){
		doorAnimes[num].gameObject.SetActive(true);
	}
}
