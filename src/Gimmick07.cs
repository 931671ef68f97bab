/*
 * Runs a room with a turning chair, a television switched on by item 6, and tablets on which nine
 * of eighteen number buttons are pressed in order. showTablet opens the tablet named by the
 * pressed button and remembers it in selectTabNum. OnTapNumber records each press in input, marks
 * its order on the button and, at the ninth press, compares input with password. A match sets
 * anLockFlag, and a miss clears every mark so entry restarts. OpenDoor opens only once anLockFlag
 * is set.
 */
using UnityEngine;
using DG.Tweening;

public class Gimmick07 : Gimmicks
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
    /// 始動者か
    /// </summary>
    [SerializeField]
    private bool onFlag;

    /// <summary>
    /// テレビ画像
    /// </summary>
    [SerializeField]
    private GameObject screen;

    /// <summary>
    /// 番号カウント
    /// </summary>
    [SerializeField]
    private int count;

    /// <summary>
    /// 番号ボタン
    /// 0-8で登録
    /// ^９青
    /// 10-18赤
    /// </summary>
    [SerializeField]
    private UIButton[] numBtns;

    /// <summary>
    /// 番号選択ボタン
    /// 0-8で登録
    /// ^９青
    /// 10-18赤
    /// </summary>
    [SerializeField]
    private UISprite[] numSps;

    /// <summary>
    /// 選択中のタブレット
    /// </summary>
    [SerializeField]
    private int selectTabNum;

    /// <summary>
    /// 選択したタブレット
    /// </summary>
    [SerializeField]
    private GameObject[] tablets;

    /// <summary>
    /// 選択した番号
    /// </summary>
    [SerializeField]
    private int[] input;
    /// <summary>
    /// 暗号
    /// </summary>
    [SerializeField]
    private int[] password;

    protected override void Start()
    {
        base.Start();
    }

    public void RoringChair()
    {
        // Completes any running tween first so each turn starts from a settled angle, then adds
        // roring over half a second.
        DOTween.Complete(chairBase);
        chairBase.DORotate(chairBase.eulerAngles + roring, 0.5f);
    }


    /// <summary>
    /// テレビをつける
    /// </summary>
    public void SwitchOn()
    {
        if (onFlag)
        {
            GameManager.Instance.showDialog("赤と青どこかでみたような？",1);
            return;
        }
        /// リモコン持ってたらつく
        if (GameManager.Instance.getSelectItem() == 6)
        {
            Debug.Log("リモコン選択状態でテレビを選択");
            onFlag = true;
            GameManager.Instance.showDialog("やった！テレビが映った！", 5);            
            GameManager.Instance.OnUseSelectItem();
            screen.SetActive(true);
        }
        else
        {
            Debug.Log("リモコン以外もしくは未選択状態でテレビを選択");
            GameManager.Instance.showDialog("リモコンが必要みたい！",2);
        }
    }

    /// <summary>
    /// 表示
    /// </summary>
    public void showTablet()
    {
        if (anLockFlag)
        {

            OpenDoor();
            return;
        }
        int tapTablet = int.Parse(UIButton.current.name);
        Debug.Log("showTab");
        // Stored so that OnCancel and the check in OnTapNumber close the same tablet that was
        // opened.
        selectTabNum = tapTablet;
        tablets[tapTablet].SetActive(true);
    }

    /// <summary>
    /// 番号押した
    /// </summary>
    public void OnTapNumber()
    {
        int tapNumber = int.Parse(UIButton.current.name);

        // input holds button indices 0–17 in press order, so password must use the same indices.
        input[count] = tapNumber;
        count++;

        ///修正画面
        numSps[tapNumber].spriteName = "tablet_st07_number" + count;
        // Marks the button with its press order (the third press gets tablet_st07_number3),
        // colours it blue for indices below 9 and red otherwise, and disables it so it can't be
        // pressed twice.
        numBtns[tapNumber].normalSprite = tapNumber < 9 ? "tablet_st07_blue_button" : "tablet_st07_red_button";
        numBtns[tapNumber].enabled = false;

        if (count == 9)
        {
            bool isAnswer = true;
            for (int i = 0; i < 9; i++)
            {
                if(input[i] != password[i])
                {
                    isAnswer = false;
                    break;
                }
            }


            if (isAnswer)
            {
                anLockFlag = true;
                // The door object is shown here, and OpenDoor later hides it again when it opens.
                door.SetActive(true);
                GameManager.Instance.showDialog("よーっし！\n意外と大したことなかったわねっ！",5);
                GameManager.Instance.AnswerSE();
            }
            else
            {
                // A miss resets count and all 18 sprites and buttons, so the next try starts
                // empty.
                count = 0;
                ///画像リセット
                for (int i = 0; i < 18; i++)
                {
                    numSps[i].spriteName = "clear";
                    numBtns[i].normalSprite = "clear";
                    numBtns[i].enabled = true;
                }
                
                GameManager.Instance.showDialog("うぅ…違うみたい…",4);
                GameManager.Instance.MissSE();
            }
            tablets[selectTabNum].SetActive(false);
            return;
        }
    }

    /// <summary>
    /// タブレットを閉じる
    /// </summary>
    public void OnCancel()
    {
        // Closing keeps count and input, so reopening continues the same entry.
        tablets[selectTabNum].SetActive(false);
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
            GameManager.Instance.showDialog("な、な、なんとっ！\n入力装置が2台…！！",2);
        }
    }
}
