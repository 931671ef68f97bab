/*
 * Runs a four-digit code lock. showTablet opens the tablet panel, or goes straight to OpenDoor
 * once anLockFlag is set. OnPlus and OnMinus step one digit and its sprite. OnOk checks all four
 * digits, sets anLockFlag on a match and closes the panel either way. OpenDoor releases the door
 * only after that flag is set.
 */
using UnityEngine;
using DG.Tweening;

public class Gimmick01 : Gimmicks
{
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
        GameManager.Instance.showTalkDialog(1);
    }

    /// <summary>
    /// 秘密のスマホを表示
    /// </summary>
    public void showTablet()
    {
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
        // The pressed button's name must parse as an index into both input and numSps, so each
        // digit's buttons are named by the digit's position.
        int tapItem = int.Parse(UIButton.current.name);
        input[tapItem]--;
        // Mathf.Repeat wraps the digit into 0–9: pressing minus on 0 gives -1, which becomes 9.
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
        if (input[0] == 1 && input[1] == 2 && input[2] == 0 && input[3] == 3)
        {
            anLockFlag = true;
            GameManager.Instance.AnswerSE();
            GameManager.Instance.showDialog("やった！鍵が開いたっ！", 5);
        }
        else
        {
            GameManager.Instance.MissSE();
            GameManager.Instance.showDialog("うぅ…違うみたい…", 4);
        } 
        // The panel closes on both outcomes, so a wrong guess needs another tap on the tablet to
        // retry.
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
            GameManager.Instance.DoorSE();
            GameManager.Instance.showDialog("扉は開きそうにない\nどうにか脱出しないと・・・", 2);
        }
    }
}
