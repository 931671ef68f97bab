/*
 * Runs a room with several linked puzzles. Start turns three paintings by random quarter turns and
 * records them in artsRotate, and RotationArt turns a painting a further quarter and unlocks the
 * door when all three counts return to zero. Item 4 on the planks reveals underPlanks and the
 * toilet door button. Draining the bath reveals driver and its button. Item 5 on the computer
 * shows the desktop texture, after which TapFolder can show the hint. OpenDoor opens only once
 * anLockFlag is set.
 */
using UnityEngine;
using DG.Tweening;

public class Gimmick06 : Gimmicks
{
    /// <summary>
    /// 板を開くボタン
    /// </summary>
    [SerializeField]
    private GameObject plankBtn;

    /// <summary>
    /// トイレに入るボタン
    /// </summary>
    [SerializeField]
    private GameObject toiletDoorBtn;

    /// <summary>
    /// 板
    /// </summary>
    [SerializeField]
    private GameObject planks;

    [SerializeField]
    private GameObject underPlanks;
    /// <summary>
    /// アニメーション
    /// </summary>
    [SerializeField]
    private Animation openBathDoor;

    /// <summary>
    /// 浴槽見るボタン
    /// </summary>
    [SerializeField]
    private GameObject confirmBathBtn;

    /// <summary>
    /// 浴槽状態画像
    /// </summary>
    [SerializeField]
    private MeshFilter bath1;

    /// <summary>
    /// 浴槽状態画像2
    /// </summary>
    [SerializeField]
    private Mesh bath2;

    /// <summary>
    /// ドライバー
    /// </summary>
    [SerializeField]
    private GameObject driver;

    /// <summary>
    /// 問題コメント
    /// </summary>
    [SerializeField]
    private GameObject driverBtn;

    /// <summary>
    /// 詳しく見るボタン
    /// </summary>
    [SerializeField]
    private GameObject confirmBathDialog;

    /// <summary>
    /// 修理したかどうかパソコン
    /// </summary>
    private bool repair;
    
    /// <summary>
    /// パソコン状態
    /// </summary>
    [SerializeField]
    private MeshRenderer windows;

    /// <summary>
    /// デスクトップ
    /// </summary>
    [SerializeField]
    private Texture desktop;

    /// <summary>
    /// ヒント
    /// </summary>
    [SerializeField]
    private Texture hint;

    /// <summary>
    /// 絵画
    /// </summary>
    [SerializeField]
    private Transform[] arts;

    /// <summary>
    /// 絵画の回転
    /// </summary>
    [SerializeField]
    private int[] artsRotate;

    protected override void Start()
    {
        

        // Random.Range with int bounds excludes the upper bound, so r1 and r3 are 1 or 2 and r2 is
        // 1 to 3. None of them is 0, so the puzzle never starts solved.
        int r1 = Random.Range(1, 3);
        int r2 = Random.Range(1, 4);
        int r3 = Random.Range(1, 3);

        Vector3 a1 = arts[0].eulerAngles;
        Vector3 a2 = arts[1].eulerAngles;
        Vector3 a3 = arts[2].eulerAngles;

        // Each count is applied as quarter turns about z, the same axis RotationArt turns.
        a1.z += r1 * 90;
        a2.z += r2 * 90;
        a3.z += r3 * 90;

        arts[0].eulerAngles = a1;
        arts[1].eulerAngles = a2;
        arts[2].eulerAngles = a3;

        artsRotate[0] = r1;
        artsRotate[1] = r2;
        artsRotate[2] = r3;

        // The base setup runs after the paintings are placed.
        base.Start();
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
            GameManager.Instance.showDialog("今度はどうやって脱出するんだろう",2);
        }
    }

    /// <summary>
    /// 板を開ける
    /// </summary>
    public void OpenPlank()
    {
        // Item 4 is consumed, and the planks and their button are replaced by underPlanks and the
        // toilet door button.
        if (GameManager.Instance.getSelectItem() == 4)
        {
            GameManager.Instance.OnUseSelectItem();
            Debug.Log("バール選択状態で板を選択");
            planks.SetActive(false);
            plankBtn.SetActive(false);

            underPlanks.SetActive(true);
            toiletDoorBtn.SetActive(true);
        }
        else
        {
            Debug.Log("バール以外もしくは未選択状態で板を選択");
            GameManager.Instance.showDialog("あれ？打ち付けられている木の釘が\n緩んでる気がする…",1);
        }
    }

    /// <summary>
    /// 浴槽確認
    /// </summary>
    public void OpenBathDoor()
    {
        Debug.Log("トイレドアOPEN");
        openBathDoor.Play();
        OnNear();
    }

    /// <summary>
    /// 浴槽詰まってるかな
    /// </summary>
    public void confirmBath()
    {
        confirmBathDialog.SetActive(true);
    }

    /// <summary>
    /// 湯舟の水抜く
    /// </summary>
    public void drainWater()
    {
        // Hides the bath button so draining happens once, swaps in the drained mesh and reveals
        // driver with its button.
        confirmBathBtn.SetActive(false);
        bath1.mesh = bath2;
        driver.SetActive(true);
        driverBtn.SetActive(true);
        hideDialog();
    }

    public void hideDialog()
    {
        confirmBathDialog.SetActive(false);
    }
    /// <summary>
    /// パソコン直す
    /// </summary>
    public void confirmPC()
    {
        // After repair, taps on the computer go to the base OnNear instead of repeating the fix.
        if (repair)
        {
            OnNear();
            return;
        }
        /// ドライバー持ってなかったら直らない
        if (GameManager.Instance.getSelectItem() == 5)
        {
            GameManager.Instance.OnUseSelectItem();
            Debug.Log("ドライバー選択状態でPCを選択");
            // Setting repair makes every later tap skip straight to OnNear.
            repair = true;
            windows.enabled = true;
            windows.material.mainTexture = desktop;
        }
        else
        {
            Debug.Log("ドライバー以外もしくは未選択状態でPCを選択");
            GameManager.Instance.showDialog("んん？電源は入っているのにつかない・・・\nディスプレイのネジが外れかかってる",2);
        }
    }

    /// <summary>
    /// フォルダタップ
    /// </summary>
    public void TapFolder()
    {
        windows.material.mainTexture = hint;
    }
    public void RotationArt()
    {
        // The button name is the painting index into both arts and artsRotate.
        int tapArt = int.Parse(UIButton.current.name);

        Vector3 a = arts[tapArt].eulerAngles;

        a.z += 90;

        arts[tapArt].eulerAngles = a;
        
        artsRotate[tapArt]++;
        // Counts quarter turns mod 4 so the check compares small integers rather than angles: a
        // painting that started at 3 reaches 0 after one tap.
        artsRotate[tapArt] = (int)Mathf.Repeat(artsRotate[tapArt], 4);

        /// 真っ直ぐなってたらクリアだよ
        if (artsRotate[0] == 0 && artsRotate[1] == 0 && artsRotate[2] == 0)
        {
            Debug.Log("AnLock");
            GameManager.Instance.showDialog("扉のロックが外れる音がしたわ！", 5);
            GameManager.Instance.AnswerSE();
            anLockFlag = true;
        }
    }
}
