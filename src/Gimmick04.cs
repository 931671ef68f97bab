/*
 * Runs a room with a turning chair, a cushion that moves up and down, and a four-digit code lock
 * on a tablet panel. showTablet opens the panel until anLockFlag is set, and then calls OpenDoor
 * instead. OnPlus and OnMinus edit one digit each, and OnOk checks the code, sets the flag on a
 * match and closes the panel. OpenDoor releases the door only once the flag is set.
 */
using UnityEngine;
using DG.Tweening;

public class Gimmick04 : Gimmicks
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
        // Each tap ends a turn still running, adds roring to the angles and tweens there over 0.5 seconds.
        DOTween.Complete(chairBase);
        chairBase.DORotate(chairBase.eulerAngles + roring, 0.5f);
    }

    /// <summary>
    /// クッションを上げる、下げる
    /// </summary>
    public void moveCushion()
    {
        // upFlag true means raised: the cushion drops to local y 0.9 and the up button returns.
        // Otherwise it rises to 1.8 and the down button shows.
        if (upFlag)
        {
            upBtn.SetActive(true);
            downBtn.SetActive(false);
            cushion.localPositionY(0.9f);
        }
        else
        {
            upBtn.SetActive(false);
            downBtn.SetActive(true);
            cushion.localPositionY(1.8f);
        }
        // Toggled last so each tap alternates between the two heights.
        upFlag = !upFlag;
    }

    /// <summary>
    /// 秘密のスマホを表示
    /// </summary>
    public void showTablet()
    {
        // Once unlocked, tapping the tablet opens the door instead of the panel.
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
        // The button name is the digit index, shared by input and numSps.
        int tapItem = int.Parse(UIButton.current.name);
        input[tapItem]--;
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
        // Wraps to 0–9, so plus on 9 gives 10, which becomes 0; the sprite name is then built from
        // the new digit.
        input[tapItem] = (int)Mathf.Repeat(input[tapItem], 10);
        numSps[tapItem].spriteName = "game_number0" + input[tapItem];
    }

    /// <summary>
    /// 入力判定
    /// </summary>
    public void OnOk()
    {
        if (input[0] == 7 && input[1] == 9 && input[2] == 5 && input[3] == 2)
        {
            anLockFlag = true;
            GameManager.Instance.AnswerSE();
            GameManager.Instance.showDialog("よーし！\nこの調子、この調子♪", 5);
        }
        else
        {
            GameManager.Instance.MissSE();
            GameManager.Instance.showDialog("うぅ…違うみたい…", 4);
        }
        // Closing on both outcomes means each attempt needs the tablet to be reopened.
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
            GameManager.Instance.showDialog("フフフ！もうこの展開にも慣れたわっ！\n答えを探せばいいんでしょ！", 5);
        }
    }
}
