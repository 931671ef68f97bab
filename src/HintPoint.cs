/*
 * Drives a bobbing hint marker. It pops up in a 540 by 440 area, wanders to random spots or turns
 * in place, vanishes with smoke after 10 seconds, and reports its position to GameManager when
 * tapped. tweenFlag marks a move in progress; OnMoveComplete clears it and schedules the next move
 * 1.5 seconds later.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class HintPoint : MonoBehaviour {
	[SerializeField] private bool tweenFlag;
	[SerializeField] private bool startFlag;
	[SerializeField] private UISprite sprite;
	[SerializeField] private Transform myTrans;
	[SerializeField] private Transform myChildTrans;
	[SerializeField] private int moveNum;
	
	void OnEnable(){
		OnRandomMove();
		// Only the first enable picks a random start and creates the endless up-and-down tween.
		// Later enables restart that tween, which OnDisable pauses.
		if( startFlag ){
			myChildTrans.DORestart(true);
		}else{
			startFlag = true;
			myTrans.localPositionXY(Random.Range(-270.0f,270.0f), Random.Range (-220.0f, 220.0f));
			myChildTrans.DOLocalMoveY(12,1).SetLoops(-1, LoopType.Yoyo).SetId("yoyo");
		}
		GameManager.Instance.showSmoke(myChildTrans.position);
		Invoke("TimeUP",10);
	}
	
	void TimeUP(){
		GameManager.Instance.showSmoke(myChildTrans.position);
		gameObject.SetActive(false);
	}
	
	void OnDisable(){
		myChildTrans.DOPause();
		CancelInvoke("TimeUP");
		CancelInvoke("OnRandomMove");
		// Unity stops coroutines when the object is disabled, so a turn animation (moveNum 4)
		// never reaches OnMoveComplete. Clearing the flag here lets the next OnEnable start a
		// move.
		if(tweenFlag&&moveNum>2){
			tweenFlag = false;
		}
	}
	
	private void OnRandomMove(){
		if( tweenFlag ){
			return;
		}
		tweenFlag = true;
		// The value is 0 to 4. Only 4, one chance in five, turns in place; 0 to 3 move the marker.
		moveNum = Random.Range(0,5);
		if( moveNum > 3 ){
			StartCoroutine("OnDirectionAnime");
		}else{
			float vecx = Random.Range(-270.0f,270.0f);
			float vecy = Random.Range (-220.0f, 220.0f);
			// The sprite faces the side the marker is heading toward.
			if( vecx > myTrans.localPosition.x ){
				sprite.spriteName = "game_hintpoint_right";
			}else{
				sprite.spriteName = "game_hintpoint_left";
			}
			myTrans.DOLocalMove(new Vector3(vecx, vecy, 1), 1)
				.SetEase(Ease.Linear).OnComplete(OnMoveComplete);
		}
	}
	//演出 : skip時にcompleteを呼ばなくてはいけないので、どちらもここで管理
	IEnumerator OnDirectionAnime(){
		yield return new WaitForEndOfFrame();
		// Gives two or three right-left turns of one second each.
		int num = Random.Range(2, 4);
		while( num > 0 ){
			sprite.spriteName = "game_hintpoint_right";
			yield return new WaitForSeconds(0.5f);
			sprite.spriteName = "game_hintpoint_left";
			yield return new WaitForSeconds(0.5f);
			num--;
		}
		OnMoveComplete();
	}
	
	//移動完了時の処理
	public void OnMoveComplete(){
		tweenFlag = false;
		// A tween that finishes after the marker is hidden does not schedule another move.
		if( !gameObject.activeInHierarchy ){
			return;
		}
		Invoke("OnRandomMove", 1.5f);
	}
	
	//タップされたら。
	public void OnTap(){
		Debug.Log ("OnTap : "+name);
		GameManager.Instance.addPoint(myChildTrans.position);
		gameObject.SetActive(false);
	}
}
