/*
 * Types out opening or ending text, one line per Next call, using a DOTween string tween tagged
 * oped. When every line has been shown, the next call hands control back through
 * GameManager.EndOped and hides the panel.
 */
using UnityEngine;
using DG.Tweening;

public class OpEd : MonoBehaviour {
	[SerializeField] private bool flag;
	[SerializeField] private bool opFlag;
	[SerializeField] private UISprite sprite;
	[SerializeField] private UILabel label;
	[SerializeField] private int num;
	[SerializeField] private int max;
	[SerializeField] private float speed;
	[SerializeField] [Multiline] private string[] opText;
	[SerializeField] [Multiline] private string[] edText;
	private string[] texts;

	public void OpStart(){
		opFlag = true;
		sprite.spriteName = "OP_01";
		label.text = string.Empty;
		texts = opText;
		max = texts.Length;
		num = 0;
		gameObject.SetActive(true);
		Next();
	}
	
	public void EdStart(){
		opFlag = false;
		sprite.spriteName = "ED_01";
		label.text = string.Empty;
		texts = edText;
		max = texts.Length;
		num = 0;
		gameObject.SetActive(true);
		Next();
	}

	public void Next(){
		if(num >= max ){
			OpEdEnd();
			return;
		}
		if( opFlag && num == 11 ){
			sprite.spriteName = "OP_02";
		}
		// A tap while a line is still typing finishes that line instead. Its completion callback,
		// storyComp, then advances num.
		if( flag ){
			DOTween.Complete("oped", false);
			return;
		}
		flag = true;
		// Allows 0.065 seconds per character, so a 40-character line takes 2.6 seconds.
		speed = texts[num].Length*0.065f;
		DOTween.To(()=>string.Empty, x=>label.text=x, texts[num], speed).SetEase(Ease.Linear)
			.OnComplete(storyComp).SetId("oped");
	}
	
	
	private void storyComp(){
		num++;
		flag=false;
	}
	
	private void OpEdEnd(){
		if( !gameObject.activeSelf ){
			return;
		}
		GameManager.Instance.EndOped( opFlag );
		gameObject.SetActive(false);
	}
}
