/*
 * Displays a yes/no prompt. Showing it hides the game's move buttons and sets the text, and either
 * answer runs its optional callback, closes the dialog, then brings the move buttons back.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class Dialog : MonoBehaviour
{

    [SerializeField]
    UILabel textLB;

    public delegate void OnYes();
    public delegate void OnNo();

    public OnYes onYes;
    public OnNo onNo;


    public void ShowDialog(string txt)
    {
        GameManager.Instance.moveButtons.SetActive(false);
        textLB.text = txt;
        gameObject.SetActive(true);
    }

    public void Yes()
    {
        // With no handler assigned, the answer only closes the dialog.
        if (onYes != null)
        {
            onYes();
        }
        gameObject.SetActive(false);
        GameManager.Instance.moveButtons.SetActive(true);
    }

    public void No()
    {
        if (onNo != null)
        {
            onNo();
        }
        gameObject.SetActive(false);
        GameManager.Instance.moveButtons.SetActive(true);
    }
}
