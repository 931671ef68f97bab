/*
 * A pickup. When GameManager reports room in the inventory, it hides itself and its linked object
 * and passes its ID on; the custom variant also passes its text and chara value. Otherwise it
 * shows a full-inventory dialog.
 */
using UnityEngine;

public class Item : MonoBehaviour {

	[SerializeField] private int ItemID;
	[SerializeField] private GameObject ItemObj;
	[SerializeField] [Multiline] private string txt;
	[SerializeField] private int chara;
	public void OnTapItem(){
		if(GameManager.Instance.ItemCount()){
			ItemObj.SetActive(false);
			gameObject.SetActive(false);
			GameManager.Instance.OnTapItem(ItemID);
		}else{
			GameManager.Instance.showDialog("これ以上アイテムを持てないよ",4, false);
		}
	}
	public void OnTapItemCustom(){
		
		if(GameManager.Instance.ItemCount()){
			ItemObj.SetActive(false);
			gameObject.SetActive(false);
			GameManager.Instance.OnTapItemCustom(ItemID, txt, chara);
		}else{
			GameManager.Instance.showDialog("これ以上アイテムを持てないよ",4, false);
		}		
	}
}
