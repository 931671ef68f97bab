/*
 * Runs a room with an old television and a three-symbol password on a smartphone panel. SwitchOn
 * handles three cases in order: item 7 fits bunnyEar, a set that is already on opens the channel
 * dialog, and item 6 switches the set on showing ch[0]. SelectChannel swaps the screen texture,
 * but holds channel 1 on ch[0] until bunnyEar is fitted. OnPlus, OnMinus and OnOk edit and check
 * the password, and OpenDoor opens once anLockFlag is set.
 */
using UnityEngine;
using DG.Tweening;
public class Gimmick05 : Gimmicks 
{
    /// <summary>
    /// 始動しているか
    /// </summary>
    [SerializeField]
    private bool switchFlag;

    /// <summary>
    /// テレビ画面
    /// </summary>
    [SerializeField]
    private MeshRenderer screen;

    /// <summary>
    /// 動物
    /// 1兎
    /// 2猫
    /// 3犬
    /// 4豚
    /// 5
    /// 6砂時計
    /// </summary>
    [SerializeField]
    private Texture[] ch;

    /// <summary>
    /// チャンネルのダイヤログ
    /// </summary>
    [SerializeField]
    private GameObject chDialog;
    /// <summary>
    /// アンテナを付けたか
    /// </summary>
    [SerializeField]
    private bool bunnyEarFlag;

    /// <summary>
    /// アンテナ
    /// </summary>
    [SerializeField]
    private GameObject bunnyEar;

    /// <summary>
    /// 端末
    /// </summary>
    [SerializeField]
    private GameObject smartPhone;

    /// <summary>
    /// パスワード
    /// </summary>
    [SerializeField]
    private int[] password;

    /// <summary>
    /// 動物画像
    /// </summary>
    [SerializeField]
    private UISprite[] animals;

    protected override void Start()
    {   
        base.Start();
    }

    /// <summary>
    /// テレビをつける
    /// </summary>
    public void SwitchOn()
    {   
        /// アンテナつける用
        if (GameManager.Instance.getSelectItem() == 7)
        {
            // This is checked before switchFlag, so bunnyEar can be fitted whether or not the set
            // is already on.
            Debug.Log("アンテナ選択状態でテレビを選択");
            // Fits bunnyEar and sets bunnyEarFlag, which SelectChannel reads to allow channel 1.
            GameManager.Instance.OnUseSelectItem();
            bunnyEarFlag = true;
            bunnyEar.SetActive(true);
            GameManager.Instance.showDialog("アンテナはこのテレビに付けるもの\nだったのねっ！", 5);
            return;
        }

        // After switch-on, every tap without item 7 selected only reopens the channel dialog.
        if (switchFlag)
        {
            chDialog.SetActive(true);
            return;
        }

        /// リモコン持ってなかったらつかない
        if (GameManager.Instance.getSelectItem() == 6)
        {
            Debug.Log("リモコン選択状態でテレビを選択");
            GameManager.Instance.showDialog("やった！テレビが映った！", 2);            
            GameManager.Instance.OnUseSelectItem();
            switchFlag = true;
            screen.enabled = true;
            screen.material.mainTexture = ch[0];
        }
        else
        {
            Debug.Log("リモコン以外もしくは未選択状態でテレビを選択");
            GameManager.Instance.showDialog("ずいぶん古いテレビ！\n…あれれ？映らないよ～",1);
        }
    }

    /// <summary>
    /// チャンネル選択
    /// １動物
    /// ２動物
    /// ３動物
    /// ４動物
    /// ５動物
    /// 砂時計
    /// </summary>
    public void SelectChannel()
    {
        // The pressed button's name is the channel number and indexes ch directly.
        int tapChannel = int.Parse(UIButton.current.name);

        chDialog.SetActive(false);

        // Channel 6 only closes the dialog and leaves the screen as it was.
        if (tapChannel == 6)
            return;

        // Without bunnyEar fitted, channel 1 falls back to ch[0] and shows a dialog instead of
        // ch[1].
        if (tapChannel == 1 && !bunnyEarFlag)
        {
            screen.material.mainTexture = ch[0];
            GameManager.Instance.showDialog("あれー？\n2のチャンネルだけ映らない…", 2);
            return;
        }
        screen.material.mainTexture = ch[tapChannel];      
    }

    /// <summary>
    /// スマホを表示
    /// </summary>
    public void showTablet()
    {
        // Once unlocked, tapping the phone goes to OpenDoor instead of showing the panel.
        if (anLockFlag)
        {

            OpenDoor();
            return;
        }
        Debug.Log("showTab");
       smartPhone.SetActive(true);
    }

    /// <summary>
    /// "-"ボタン
    /// </summary>
    public void OnMinus()
    {
        int tapItem = int.Parse(UIButton.current.name);
        password[tapItem]--;
        // Each entry wraps over 0–5: minus on 0 gives -1, which becomes 5, and the sprite name
        // takes that number, as in gimmick_st05_5.
        password[tapItem] = (int)Mathf.Repeat(password[tapItem], 6);
        animals[tapItem].spriteName = "gimmick_st05_" + password[tapItem];
    }

    /// <summary>
    /// "+"ボタン
    /// </summary>
    public void OnPlus()
    {
        int tapItem = int.Parse(UIButton.current.name);
        password[tapItem]++;
        password[tapItem] = (int)Mathf.Repeat(password[tapItem], 6);
        animals[tapItem].spriteName = "gimmick_st05_" + password[tapItem];
    }

    /// <summary>
    /// OKボタン
    /// </summary>
    public void OnOk()
    {
        // Only the first three entries are compared, and the panel closes whatever the result.
        if (password[0] == 3 && password[1] == 1 && password[2] == 5)
        {
            anLockFlag = true;
            GameManager.Instance.AnswerSE();
            GameManager.Instance.showDialog("やったー！イズコちゃん天才っ\nフフフ！",5);
        }
        else
        {
            GameManager.Instance.MissSE();
            GameManager.Instance.showDialog("うぅ…違うみたい…", 4);
        }
        smartPhone.SetActive(false);
    }

    /// <summary>
    /// キャンセルボタン
    /// </summary>
    public void OnCancel()
    {
        smartPhone.SetActive(false);
    }

    /// <summary>
    /// ドア開く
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
            GameManager.Instance.showDialog("あれれ…\n今度はちょっと難しそう", 2);
        }
    }
}
