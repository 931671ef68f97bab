using UnityEngine;
using DG.Tweening;

/// <summary>
/// Stage 3 puzzle: a rotating chair and a cushion reveal clues for a four-digit tablet code.
/// </summary>
public class Gimmick03 : Gimmicks
{
    /// <summary>
    /// 椅子の足
    /// </summary>
    [SerializeField]
    private Transform chairBase;

    /// <summary>
    /// 椅子回転値
    /// </summary>
    [SerializeField]
    private Vector3 roring;

    /// <summary>
    /// クッションが上がっているか
    /// </summary>
    [SerializeField]
    private bool upFlag;

    /// <summary>
    /// クッション
    /// </summary>
    [SerializeField]
    private Transform cushion;

    /// <summary>
    /// クッション上げるボタン
    /// </summary>
    [SerializeField]
    private GameObject upBtn;

    /// <summary>
    /// クッション下げるボタン
    /// </summary>
    [SerializeField]
    private GameObject downBtn;

    /// <summary>
    /// 秘密のタブレット
    /// </summary>
    [SerializeField]
    private GameObject tablet;
        
    /// <summary>
    /// 数字画像
    /// </summary>
    [SerializeField]
    private UISprite[] numSps;

    /// <summary>
    /// 入力した数字
    /// </summary>
    [SerializeField]
    private int[] input;

    protected override void Start()
    {
        base.Start();
    }

    public void RoringChair()
    {
        // Ends a turn still running, then adds the rotation step to the angles and tweens there
        // over half a second; each tap turns it one more step.
        DOTween.Complete(chairBase);
        chairBase.DORotate(chairBase.eulerAngles + roring, 0.5f);
    }

    /// <summary>
    /// クッションを上げる、下げる
    /// </summary>
    public void moveCushion()
    {
        // upFlag holds the state before this tap; the cushion slides along local X between -0.8
        // and 0.8.
        if (upFlag)
        {
            upBtn.SetActive(true);
            downBtn.SetActive(false);
            cushion.localPositionX(-0.8f);
        }
        else
        {
            upBtn.SetActive(false);
            downBtn.SetActive(true);
            cushion.localPositionX(0.8f);
        }
        upFlag = !upFlag;
    }

    /// <summary>
    /// 秘密のスマホを表示
    /// </summary>
    public void showTablet()
    {
        // Once unlocked, a tablet tap opens the door instead of showing the keypad.
        if (anLockFlag)
        {

            OpenDoor();
            return;
        }
        Debug.Log("showTab");
       tablet.SetActive(true);
    }

    /// <summary>
    /// 数字のーボタンを押している
    /// </summary>
    public void OnMinus()
    {
        // Button names must be digit indices 0 to 3 for int.Parse and the array lookups.
        int tapItem = int.Parse(UIButton.current.name);
        input[tapItem]--;
        // Wraps into 0..9, so 9 plus one becomes 0 and 0 minus one becomes 9.
        input[tapItem] = (int)Mathf.Repeat(input[tapItem], 10);
        numSps[tapItem].spriteName = "game_number0" + input[tapItem];
    }

    /// <summary>
    /// 数字＋ボタンを押している
    /// </summary>
    public void OnPlus()
    {
        int tapItem = int.Parse(UIButton.current.name);
        input[tapItem]++;
        input[tapItem] = (int)Mathf.Repeat(input[tapItem], 10);
        numSps[tapItem].spriteName = "game_number0" + input[tapItem];
    }

    /// <summary>
    /// 入力判定
    /// </summary>
    public void OnOk()
    {
        // The code for this stage is 2,1,6,3; the tablet closes on both success and failure.
        if (input[0] == 2 && input[1] == 1 && input[2] == 6 && input[3] == 3)
        {
            anLockFlag = true;
            GameManager.Instance.AnswerSE();
            GameManager.Instance.showDialog("やたやたっ！\n私って天才かもー！！", 5);
        }
        else
        {
            GameManager.Instance.MissSE();
            GameManager.Instance.showDialog("うぅ…違うみたい…", 4);
        }
        // Closing the tablet here means a failed attempt returns to the room with the entered
        // digits kept.
        tablet.SetActive(false);
    }

    /// <summary>
    /// タブレットを閉じる
    /// </summary>
    public void OnCancel()
    {
        tablet.SetActive(false);
    }

    /// <summary>
    /// 扉開く
    /// </summary>
    public void OpenDoor()
    {
        if (anLockFlag)
        {
            Debug.Log("Open：げーむくりあ");
            anime.Play("Open");
            door.SetActive(false);
            GameManager.Instance.OpenDoor();
        }
        else
        {
            // While locked the door only shows a hint; anLockFlag is set only by OnOk.
            GameManager.Instance.showDialog("また入力装置がある\n今度はどうすれば開くんだろう", 1);
        }
    }
}
