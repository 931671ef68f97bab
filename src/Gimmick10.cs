/*
 * Runs a room with a boom box that turns instantly, a chair base that rotates by tween, two chairs
 * that slide in and out, and a four-digit tablet lock. Each chair's pull flag decides which of its
 * two buttons is visible and which way the chair moves, so toggling twice returns it to the start.
 * A matching code in OnOk sets the inherited anLockFlag, after which showTablet and OpenDoor open
 * the door.
 */
using UnityEngine;
using DG.Tweening;

public class Gimmick10 : Gimmicks
{
    [SerializeField]
    Transform boomBox;
    [SerializeField]
    Vector3 roringVec;
    [SerializeField]
    Transform chairBase;
    [SerializeField]
    Vector3 roring;

    [SerializeField]
    Transform[] chairs;
    [SerializeField]
    bool[] chairPullFlags;
    [SerializeField]
    GameObject[] backBtn;
    [SerializeField]
    GameObject[] frontBtn;
    
    [SerializeField]
    UISprite[] numSps;
    [SerializeField]
    GameObject tablet;
    [SerializeField]
    int[] input;

    protected override void Start()
    {
        base.Start();
    }

    public void RoringBoomBox()
    {
        // Adds roringVec without a tween, so each tap changes the angle at once.
        boomBox.eulerAngles += roringVec;
        
    }

    public void RoringChair()
    {
        // Finishing the previous tween first makes each tap add a full roring step from a settled
        // angle.
        DOTween.Complete(chairBase);
        chairBase.DORotate(chairBase.eulerAngles + roring, 0.25f);
    }

    public void PullFrontChair()
    {
        // The flag is toggled first, so true means pulled. The front chair moves -1 on local Z
        // when pulled and +1 when pushed back, the opposite of the back chair.
        chairPullFlags[0] = !chairPullFlags[0];
        if (chairPullFlags[0])
        {
            frontBtn[0].SetActive(false);
            frontBtn[1].SetActive(true);
            chairs[0].addLocalPositionZ(-1);
        }else
        {
            frontBtn[0].SetActive(true);
            frontBtn[1].SetActive(false);
            chairs[0].addLocalPositionZ(1);
        }
    }

    public void PullBackChair()
    {
        chairPullFlags[1] = !chairPullFlags[1];
        if (chairPullFlags[1])
        {
            backBtn[0].SetActive(false);
            backBtn[1].SetActive(true);
            // The back chair moves +1 on local Z when pulled, so toggling twice returns it to
            // where it started.
            chairs[1].addLocalPositionZ(1);
        }else
        {
            backBtn[0].SetActive(true);
            backBtn[1].SetActive(false);
            chairs[1].addLocalPositionZ(-1);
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
        // Digits wrap from 0 to 9 both ways. For example, 9 + 1 becomes 0 and is shown as
        // game_number00.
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
        // A miss plays MissSE and leaves input unchanged, so the player adjusts from the last
        // digits entered.
        if (input[0] == 2 && input[1] == 7 && input[2] == 4 && input[3] == 2)
        {
            anLockFlag = true;
            GameManager.Instance.AnswerSE();
            GameManager.Instance.showDialog("果物ばかりで楽しい部屋だったなっ♪\n次もがんばろう！", 5);
        }
        else
        {
            GameManager.Instance.MissSE();
            GameManager.Instance.showDialog("うぅ…違うみたい…", 4);
        }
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
            GameManager.Instance.showDialog("張り切っていくぞー！！", 5);
        }
    }
}
