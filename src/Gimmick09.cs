/*
 * Runs a room with a console, a TV, an eight-piece swap puzzle and a four-digit tablet lock.
 * SwitchOn records whether the player set item 8 and which of items 9 or 10 was set. OnTv then
 * shows a texture, or shows the puzzle when both the controller and soft 9 are in. sortPazzle
 * swaps pieces two taps at a time, and sortComp reveals the star that showMemo requires. OnOk sets
 * the inherited anLockFlag when the digits match, after which showTablet and OpenDoor open the
 * door.
 */
using UnityEngine;
using DG.Tweening;

/*ソフトにあった番号をタブレットで入力して部屋を開ける*/
public class Gimmick09 : Gimmicks
{
    [SerializeField]
    bool tvFlag = false;
    [SerializeField]
    bool gameFlag = false;
    [SerializeField]
    bool softFlag = false;
    [SerializeField]
    bool hardFlag = false;
    [SerializeField]
    int softNum = 0;
    [SerializeField]
    MeshRenderer screen;
    [SerializeField]
    Texture[] softTexs;
    [SerializeField]
    Transform chairBase;
    [SerializeField]
    Vector3 roring;
    [SerializeField]
    Transform rubbish;
    [SerializeField]
    GameObject gcBtn;
    [SerializeField]
    UISprite[] numSps;
    [SerializeField]
    GameObject tablet;
    [SerializeField]
    int[] input;
    [SerializeField]
    GameObject pazzle;
    [SerializeField]
    GameObject star;
    [SerializeField]
    bool compFlag = false;
    [SerializeField]
    int[] pazzles;
    [SerializeField]
    Transform select;
    /// <summary>
    /// tempPiece1 is the first tapped piece and tempPiece2 the second. tempPiece3 holds the first
    /// piece again as the swap source. tempNum1 and tempNum2 are slot indices parsed from button
    /// names, and tempNum3 holds the value being swapped.
    /// </summary>
    Transform tempPiece1;
    Transform tempPiece2;
    Transform tempPiece3;
    int tempNum1;
    int tempNum2;
    int tempNum3;
    [SerializeField]
    GameObject memo;

    protected override void Start()
    {
        base.Start();
    }

    public void RoringChair()
    {
        // Completing any running tween first snaps the base to its end angle, so rapid taps each
        // add a whole roring step from a settled angle.
        DOTween.Complete(chairBase);
        chairBase.DORotate(chairBase.eulerAngles + roring, 0.5f);
    }

    public void MoveRubbishBin()
    {
        // The tapped button hides itself and gcBtn is shown, so the bin moves only once, by 0.6 on
        // local Z.
        UIButton.current.gameObject.SetActive(false);
        gcBtn.SetActive(true);
        rubbish.addLocalPositionZ(0.6f);
    }

    public void OnTv()
    {
        screen.enabled = true;
        // Without a soft set, only softTexs[0] is shown. With a soft but no controller, a hint
        // appears. With both set, only soft 9 leads to the puzzle.
        if (softFlag)
        {
            if (hardFlag)
            {
                if (softNum == 9)
                {
                    showPazzle();
                }else
                {
                    GameManager.Instance.showDialog("あれ？この画面以外映らない…\n故障？他のソフトもあるかな～？", 4);
                }
            }else
            {
                GameManager.Instance.showDialog("コントローラーも必要みたい！\nゲーム機にセットしなきゃ", 2);
            }
        }else
        {
            screen.material.mainTexture = softTexs[0];
        }
        
    }

    public void SwitchOn()
    {
        // Item 8 sets the controller. If a soft is already in, execution falls through to the
        // checks below instead of returning.
        if (GameManager.Instance.getSelectItem() == 8)
        {
            hardFlag = true;
            GameManager.Instance.OnUseSelectItem();
            if (!softFlag)
            {
                GameManager.Instance.showDialog("コントローラーをセット！", 5);
                return;
            }
        }
        if (GameManager.Instance.getSelectItem() == 9 || GameManager.Instance.getSelectItem() == 10)
        {
            softFlag = true;
            // softNum keeps the item number, 9 or 10. It picks softTexs[2] for 9 and softTexs[1]
            // otherwise.
            softNum = GameManager.Instance.getSelectItem();
            if (!hardFlag)
            {
                GameManager.Instance.showDialog("ゲームソフトをセット！", 5);
                if (softNum == 9)
                {
                    screen.material.mainTexture = softTexs[2];
                }
                else
                {
                    screen.material.mainTexture = softTexs[1];
                }
                return;
            }
        }
        // This is also reached on a tap with nothing usable selected. With both parts set, it
        // refreshes the texture and reminds the player to turn on the TV if the screen is off.
        if (softFlag && hardFlag)
        {
            gameFlag = true;
            if (softNum == 9)
            {
                screen.material.mainTexture = softTexs[2];
            }
            else
            {
                screen.material.mainTexture = softTexs[1];
            }
            if (!screen.enabled)
            {
                GameManager.Instance.showDialog("テレビをつけよう");
            }
        }
        else
        {
            GameManager.Instance.showDialog("コントローラーとゲームソフトがあれば\n遊べそうっ！", 5);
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
        // The button name is the digit index. Mathf.Repeat wraps both ways, so 0 - 1 = -1 becomes
        // 9 and is shown as sprite game_number09.
        int ind = int.Parse(UIButton.current.name);
        input[ind]--;
        input[ind] = (int)Mathf.Repeat(input[ind], 10);
        numSps[ind].spriteName = "game_number0" + input[ind];
    }

    public void OnPlus()
    {
        int ind = int.Parse(UIButton.current.name);
        input[ind]++;
        input[ind] = (int)Mathf.Repeat(input[ind], 10);
        numSps[ind].spriteName = "game_number0" + input[ind];
    }

    public void OnOk()
    {
        if (input[0] == 3 && input[1] == 2 && input[2] == 4 && input[3] == 2)
        {
            anLockFlag = true;
            GameManager.Instance.AnswerSE();
            GameManager.Instance.showDialog("あと残る部屋は3つ！\nもうすぐだっ！", 5);
        }
        else
        {
            GameManager.Instance.MissSE();
            GameManager.Instance.showDialog("うぅ…違うみたい…", 4);
        }
        // The tablet closes whether or not the code matched, and input keeps its digits.
        tablet.SetActive(false);
    }

    public void OnCancel()
    {
        tablet.SetActive(false);
    }

    public void showPazzle()
    {
        pazzle.SetActive(true);
    }

    public void hidePazzle()
    {
        pazzle.SetActive(false);
    }

    public void sortPazzle()
    {
        if (compFlag)
        {
            return;
        }
        // An active select marker means one piece is already chosen, so this tap is the second of
        // a pair.
        if (select.gameObject.activeSelf)
        {
            // compFlag is set before the tweens start, so further taps are ignored until sortComp
            // runs.
            compFlag = true;
            tempPiece2 = UIButton.current.transform;
            tempNum2 = int.Parse(UIButton.current.name);
            tempPiece3 = tempPiece1;
            // Swaps the two slots' values. For example, with slots 0 and 1, pazzles {5,1,...}
            // becomes {1,5,...}. The two transforms then tween toward each other's positions, and
            // tempPiece2's target is read from tempPiece3 when its tween is created.
            tempNum3 = pazzles[tempNum1];
            pazzles[tempNum1] = pazzles[tempNum2];
            pazzles[tempNum2] = tempNum3;
            tempPiece1.DOMove(tempPiece2.position,0.5f);
            tempPiece2.DOMove(tempPiece3.position, 0.5f).OnComplete(sortComp);
            select.gameObject.SetActive(false);
        }
        else
        {
            tempPiece1 = UIButton.current.transform;
            tempNum1 = int.Parse(UIButton.current.name);
            select.gameObject.SetActive(true);
            select.transform.position = tempPiece1.position;
        }
    }

    void sortComp()
    {
        // Checks all eight slots against a single order. On success compFlag stays true, which
        // locks the puzzle; otherwise it is cleared for the next swap.
        if (pazzles[0] == 5 && pazzles[1] == 1 && pazzles[2] == 6 && pazzles[3] == 3 && pazzles[4] == 8 && pazzles[5] == 2 && pazzles[6] == 7 && pazzles[7] == 0)
        {
            Debug.Log("パズル完成");
            star.SetActive(true);
            GameManager.Instance.AnswerSE();
        }else
        {
            compFlag = false;
        }
    }
    
    public void showMemo()
    {
        // The memo opens only after the puzzle has shown the star.
        if (!star.activeSelf)
        {
            return;
        }
        memo.SetActive(true);
    }

    public void hideMemo()
    {
        memo.SetActive(false);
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
            GameManager.Instance.showDialog("だんだん難しくなってる気がするけど、\n諦めないわ！", 3);
        }
        
    }
}
