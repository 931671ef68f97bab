/*
 * Runs a room puzzle with a TV and three chairs. The TV needs the remote (selected item 6), and
 * the remote first takes two copies of item 12; after that the TV screen is shown. The three
 * chairs act as a combination lock: each one rotates by rorings and keeps a count modulo 4. When
 * the counts match, the door can open. tvFlag, batteryFlag, moveFlag and the inherited anLockFlag
 * gate each step in turn.
 */
using UnityEngine;
using DG.Tweening;

/*リモコンに電池をセットしてテレビをつける、写真をみて番号ロックを開ける部屋*/
public class Gimmick08 : Gimmicks
{
	[SerializeField]
	bool batteryFlag = false;
	[SerializeField]
	bool tvFlag = false;
	[SerializeField]
	bool moveFlag = false;
	[SerializeField]
	MeshRenderer screen;
	[SerializeField]
	int[] input;
	[SerializeField]
	int[] password;
	[SerializeField]
	Transform[] chairs;
	[SerializeField]
	Vector3 rorings;

	protected override void Start()
	{
		base.Start();
	}
    public void SwitchOn()
    {
		if (tvFlag)
		{
			GameManager.Instance.showDialog("この部屋の写真?");
		}else if (GameManager.Instance.getSelectItem() == 6)
		{
			Debug.Log("リモコン選択状態でテレビを選択");
			if (!batteryFlag)
			{
				// Counts held copies of item 12 in the first four inventory slots. Exactly two are
				// required, so one or three gives the missing-battery message.
				int count = 0;
				for (int i = 0; i < 4; i++)
				{
					if(GameManager.Instance.myItem[i] == 12)
					{
						count++;
					}
				}

				if (count == 2)
				{
					for (int i = 0; i < 4; i++)
					{
						if(GameManager.Instance.myItem[i] == 12)
						{
							batteryFlag = true;
							// selectNum is saved before OnUseSelectItem(i) and restored after it,
							// so the selection index stays as it was while each slot is used.
							int num = GameManager.Instance.selectNum;
							GameManager.Instance.OnUseSelectItem(i);
							GameManager.Instance.selectNum = num;
						}
					}

					GameManager.Instance.showDialog("リモコンに電池をセットした！");
				}else{
					GameManager.Instance.showDialog("リモコンの電池がない！\n電池が2つ必要みたい");
				}
				// Loading the batteries ends this tap. The TV turns on only on a later tap with
				// the remote still selected.
				return;
			}
			GameManager.Instance.showDialog("ポチっとな！\n…テレビがついたっ！この部屋の写真？", 5);
			GameManager.Instance.OnUseSelectItem();
			screen.enabled = true;
			tvFlag = true;
		}else{
			Debug.Log("リモコン以外もしくは未選択状態でテレビを選択");
			GameManager.Instance.showDialog("えーっと…つけるには…", 1);
		}
	}

	public void OnTapChair()
	{
		if (anLockFlag || moveFlag)
		{
			return;
		}
		moveFlag = true;
		// The button's name is the chair index. Its counter wraps, so 3 + 1 = 4 becomes 0.
		int ind = int.Parse(UIButton.current.name);
		input[ind]++;
		input[ind] = (int)Mathf.Repeat(input[ind], 4);
		// moveFlag stays set until the 0.25 s tween calls MoveComp, so taps during a rotation are
		// ignored.
		chairs[ind].DORotate(chairs[ind].eulerAngles + rorings, 0.25f).OnComplete(MoveComp);
	}

	public void RoringChair()
	{
		if (anLockFlag || moveFlag)
		{
			return;
		}
		moveFlag = true;
		input[0]++;
		input[0] = (int)Mathf.Repeat(input[0], 4);
		chairs[0].DORotate(chairs[0].eulerAngles + rorings, 0.25f).OnComplete(MoveComp);
	}

	void MoveComp()
	{
		// Only the first three counters are compared. A match latches anLockFlag, which then
		// blocks any further chair turns.
		if(input[0] == password[0] && input[1] == password[1] && input[2] == password[2])
		{
			anLockFlag = true;
			GameManager.Instance.AnswerSE();
			GameManager.Instance.showDialog("よっし！ロック解除されたかも！\n残る部屋はあと4つ！！", 5);
		}
		moveFlag = false;
	}

	public void OpenDoor()
	{
		if (anLockFlag)
		{
			Debug.Log("Open：げーむくりあ");
			anime.Play("Open");
			door.SetActive(false);
			GameManager.Instance.OpenDoor();
		}else
		{
			GameManager.Instance.showDialog("入力装置の類はなし、と…", 2);
			
		}
		
	}
}
