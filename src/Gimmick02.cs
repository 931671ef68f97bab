/*
 * Drives a room whose exit unlocks once three table slots hold the right items. moveCushion
 * toggles the cushion and its buttons, and eatTurkey reveals the spoon button when item 1 is
 * selected. setTable1–3 each go through setTable to place, swap or take back the selected item in
 * one slot. Each slot field stores the item id it holds, or -1 when empty. ConfirmComp sets
 * compFlag and anLockFlag when the slots read 1, 2, 3, after which the slots no longer change, and
 * OpenDoor opens only after that.
 */
using UnityEngine;
using DG.Tweening;

public class Gimmick02 : Gimmicks
{
    /// <summary>
    /// クッションが上がってるか
    /// </summary>
    [SerializeField]
    private bool upFlag;

    /// <summary>
    /// クリア条件完了
    /// </summary>
    [SerializeField]
    private bool compFlag;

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
    /// スプーンボタン
    /// </summary>
    [SerializeField]
    private GameObject SpoonBtn;


    /// <summary>
    /// クッション下げるボタン
    /// </summary>
    [SerializeField]
    private GameObject downBtn;

    /// <summary>
    /// ナイフボタン
    /// </summary>
    [SerializeField]
    private GameObject knifeBtn;

    /// <summary>
    /// ナイフ
    /// </summary>
    [SerializeField]
    private GameObject knife;
    
    /// <summary>
    /// タービー
    /// </summary>
    [SerializeField]
    private GameObject turkey;

    /// <summary>
    /// 食べたタービー
    /// </summary>
    [SerializeField]
    private GameObject noTurkey;

    /// <summary>
    /// テーブル１
    /// </summary>
    [SerializeField]
    private int t1;

    /// <summary>
    /// テーブル２
    /// </summary>
    [SerializeField]
    private int t2;

    /// <summary>
    /// テーブル３
    /// </summary>
    [SerializeField]
    private int t3;

    /// <summary>
    /// テーブル１画像
    /// </summary>
    [SerializeField]
    private MeshFilter tb1;

   /// <summary>
   /// テーブル２画像
   /// </summary>
    [SerializeField]
    private MeshFilter tb2;

    /// <summary>
    /// テーブル３画像
    /// </summary>
    [SerializeField]
    private MeshFilter tb3;

    /// <summary>
    /// ナイフ
    /// メッシュ
    /// フォーク
    /// スプーン
    /// </summary>
    [SerializeField]
    private Mesh[] mesh;

    protected override void Start()
    {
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
            GameManager.Instance.showDialog("今度は入力装置みたいなのがない\nどうやったら開くんだろう…", 2);
        }
    }


    /// <summary>
    /// クッションを上げる、下げる
    /// </summary>
    public void moveCushion()
    {
        // upFlag true means the cushion is up: it moves back to x -0.8, the knife button hides and
        // only the up button shows.
        if (upFlag)
        {
            knifeBtn.SetActive(false);
            upBtn.SetActive(true);
            downBtn.SetActive(false);
            cushion.localPositionX(-0.8f);
        }
        else
        {
            // The knife button reappears only while the knife object is still active.
            if (knife.activeSelf)
            {
                knifeBtn.SetActive(true);
            }
            upBtn.SetActive(false);
            downBtn.SetActive(true);
            cushion.localPositionX(0.8f);
        }
        // Flipped after the move so the next tap takes the other branch.
        upFlag = !upFlag;
    }

    /// <summary>
    /// ターキーを食べる
    /// フォーク持ってないとだめ
    /// </summary>
    public void eatTurkey()
    {
        int useItem = GameManager.Instance.getSelectItem();

        if (useItem == 1)
        {
            // Hiding the tapped button stops the turkey from being eaten twice.
            UIButton.current.gameObject.SetActive(false);
            turkey.SetActive(false);
            noTurkey.SetActive(true);
            SpoonBtn.SetActive(true);            
            GameManager.Instance.showDialog("も、もうお腹いっぱい…食べられない…\nあれ？チキンの下に何か…", 4);
        }
        else
        {
            GameManager.Instance.showDialog("美味しそうなチキン！（ぐ～）\nフォークがあれば…！！", 5);
        }
    }

    /// <summary>
    /// テーブル１に置く
    /// </summary>
    public void setTable1()
    {
        // Once solved, taps on any slot are ignored, so the finished layout cannot be undone.
        if (compFlag)
            return;
        t1 = setTable(t1, tb1);
        ConfirmComp();
    }

    /// <summary>
    /// テーブル２に置く
    /// </summary>
    public void setTable2()
    {
        if (compFlag)
            return;
        t2 = setTable(t2, tb2);
        ConfirmComp();
    }

    /// <summary>
    /// テーブル３に置く
    /// </summary>
    public void setTable3()
    {
        if (compFlag)
            return;
        t3 = setTable(t3, tb3);
        ConfirmComp();
    }

    /// <summary>
    /// Returns the id the slot holds afterwards. If GameManager.OnUseSelectItem reports success,
    /// the selected item's mesh is shown at index id-1, and any previous item id in the slot is
    /// passed to GameManager.OnTapItem. Otherwise a filled slot is handed back through OnTapItem
    /// and hidden, and an empty one shows a dialog. Example: the slot holds 3 and item 2 is
    /// selected and used, so mesh[1] is shown, OnTapItem(3) runs and 2 is returned.
    /// </summary>
    private int setTable(int t, MeshFilter tb)
    {
        // The id is read before OnUseSelectItem is called, and it picks both the mesh and the
        // return value.
        int useItem = GameManager.Instance.getSelectItem();

        if (GameManager.Instance.OnUseSelectItem())
        {
            if (t != -1)
            {
                tb.gameObject.SetActive(true);
                tb.mesh = mesh[useItem - 1];
                GameManager.Instance.OnTapItem(t);
            }
            else
            {
                tb.gameObject.SetActive(true);
                tb.mesh = mesh[useItem - 1];
            }
            return useItem;
        }
        else
        {
            if (t != -1)
            {
                GameManager.Instance.OnTapItem(t);
                tb.gameObject.SetActive(false);
            }
            else
            {
                GameManager.Instance.showDialog("おけるものがない");
            }
            return -1;
        }
    }

    /// <summary>
    /// 正しいものを
    /// 正しい位置に置いた
    /// </summary>
    void ConfirmComp()
    {
        if (compFlag)
            return;

        // An empty slot holds -1, so the check fails until all three are filled with exactly these
        // ids in this order.
        if (t1 == 1 &&
            t2 == 2 &&
            t3 == 3)
        {
            compFlag = true;
            anLockFlag = true;
            GameManager.Instance.showDialog("やった！鍵が開いたみたいっ！\nこの調子でどんどんいこー！", 5);
        }       
    }
}
