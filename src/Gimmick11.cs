/*
 * Runs a room with plants, a boom box, a sliding chair, a rotating chair base and a color tablet
 * lock. Digging a pot with item 11 selected empties it, and the pot named 3 gives item 12. The
 * boom box needs item 12 used twice before it shows its hint. The tablet lock cycles three palette
 * swatches through the colors array. OnOk sets the inherited anLockFlag on a match, after which
 * showTablet and OpenDoor open the door.
 */
using UnityEngine;
using DG.Tweening;

public class Gimmick11 : Gimmicks
{
    [SerializeField]
    GameObject boxL;
    [SerializeField]
    GameObject boxR;
    [SerializeField]
    GameObject emptyBoxL;
    [SerializeField]
    GameObject emptyBoxR;
    [SerializeField]
    Transform chairBase;
    [SerializeField]
    Vector3 roring;

    [SerializeField]
    bool moveFlag = false;
    [SerializeField]
    Transform moveChair;
    [SerializeField]
    Transform moveBtn;
    [SerializeField]
    int count = 0;

    [SerializeField]
    int[] colorNum;
    [SerializeField]
    Color[] colors;
    [SerializeField]
    UISprite[] palette;
    [SerializeField]
    GameObject tablet;

    protected override void Start()
    {
        base.Start();
        // Talk dialog 11 is shown after base.Start(), so the base setup runs first.
        GameManager.Instance.showTalkDialog(11);
    }

    public void OnTapPlant()
    {
        if (GameManager.Instance.getSelectItem() == 11)
        {
            Debug.Log("スコップ選択状態で鉢植えを選択");
            // Each pot button works once: it hides itself and swaps its box for the empty version.
            // Only the button named 3 yields an item.
            if (UIButton.current.name.Equals("3"))
            {
                UIButton.current.gameObject.SetActive(false);
                boxL.SetActive(false);
                emptyBoxL.SetActive(true);
                GameManager.Instance.OnTapItemCustom(12, "あっ！何かある…\n電池を見つけた！", 0);
            }else
            {
                UIButton.current.gameObject.SetActive(false);
                boxR.SetActive(false);
                emptyBoxR.SetActive(true);
                GameManager.Instance.showDialog("掘り起こしてみたけど…\n何も見つからなかった", 4);
            }
            
        }else
        {
            GameManager.Instance.showDialog("観葉植物がある！", 1);
        }
    }

    public void RoringChair()
    {
        DOTween.Complete(chairBase);
        chairBase.DORotate(chairBase.eulerAngles + roring, 0.5f);
    }

    public void MoveChair()
    {
        // moveFlag toggles on each tap. The chair (1.2 on local X) and its button (600) move in
        // one direction when set and back when cleared, so two taps return both.
        moveFlag = !moveFlag;
        if (moveFlag)
        {
            moveChair.addLocalPositionX(-1.2f);
            moveBtn.addLocalPositionX(-600);
        }else
        {
            moveChair.addLocalPositionX(1.2f);
            moveBtn.addLocalPositionX(600);
        }
    }

    public void TapBoomBox()
    {
        // Once count reaches 2, the boom box only repeats its hint and no more items are used.
        if (count >= 2)
        {
            GameManager.Instance.showDialog("「１赤１ ２緑３ ４灰１」", 2);
            return;
        }
        if (GameManager.Instance.getSelectItem() == 12)
        {
            Debug.Log("電池選択状態でラジカセを選択");
            GameManager.Instance.OnUseSelectItem();
            // count goes from 0 to 1 on the first item and from 1 to 2 on the second. The message
            // shown tells the player which step was reached.
            count++;
            if (count >= 2)
            {
                GameManager.Instance.showDialog("電池セット完了♪", 5);
            }else
            {
                GameManager.Instance.showDialog("電池1本セット！\nもう1本必要みたい", 1);
            }
        }else
        {
            GameManager.Instance.showDialog("あれ？このラジカセ、電池が入ってない", 1);
        }
    }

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

    public void OnMinus()
    {
        int ind = int.Parse(UIButton.current.name);
        colorNum[ind]--;
        // Indices wrap across colors.Length; for example, with seven colors, 0 - 1 becomes 6. The
        // swatch color is then read at that index. OnOk expects index 6 in slot 1, so a match
        // needs colors to hold at least seven entries.
        colorNum[ind] = (int)Mathf.Repeat(colorNum[ind], colors.Length);
        palette[ind].color = colors[colorNum[ind]];
    }

    public void OnPlus()
    {
        int ind = int.Parse(UIButton.current.name);
        colorNum[ind]++;
        colorNum[ind] = (int)Mathf.Repeat(colorNum[ind], colors.Length);
        palette[ind].color = colors[colorNum[ind]];
    }

    public void OnOk()
    {
        if (colorNum[0] == 1 && colorNum[1] == 6 && colorNum[2] == 4)
        {
            anLockFlag = true;
            GameManager.Instance.AnswerSE();
            GameManager.Instance.showDialog("いよいよ次が最後の部屋…\n管理人さんが待つところまでもう少し！", 5);
        }
        else
        {
            GameManager.Instance.MissSE();
            GameManager.Instance.showDialog("うぅ…違うみたい…", 4);
        }
        // The tablet closes after either result, and colorNum keeps its values for the next try.
        tablet.SetActive(false);
    }

    public void OnCancel()
    {
        tablet.SetActive(false);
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
            GameManager.Instance.showDialog("もう少しで最後の部屋！\nこの部屋も突破してみせるぞっ！", 5);
        }
    }
}
