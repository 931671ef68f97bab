using UnityEngine;
using DG.Tweening;

/// <summary>
/// The camera of a room: turns to the pose of a direction, or zooms to a depth of the direction
/// in use. Every move ends in GameManager.MoveComp.
/// </summary>
public class CameraMove : MonoBehaviour {
	[SerializeField] public Transform[] directions;	//方向ごとのカメラ位置
	[SerializeField] public Transform nowDirection;	//現在の方向
	private const float moveTime = 0.5f;

	//方向を変える
	public void Move(int num){
		nowDirection = directions[num];
		// One chance of a hint point (or an ad) per turn; the move takes as long as DelayShowInter waits.
		GameManager.Instance.ShowInter();
		MoveTo(nowDirection);
	}

	//近づく・戻る : 0は方向の位置、nはその子n-1の位置
	public void MoveNearBack(int depth){
		MoveTo(depth == 0 ? nowDirection : nowDirection.GetChild(depth - 1));
	}

	private void MoveTo(Transform pose){
		transform.DORotate(pose.eulerAngles, moveTime);
		transform.DOMove(pose.position, moveTime).OnComplete(GameManager.Instance.MoveComp);
	}
}
