/*
 * A four-digit dial reset to zeros on every enable. Buttons named 0 to 3 step their digit,
 * wrapping 9 to 0 and 0 to 9.
 */
using UnityEngine;

public class SmartPhone : MonoBehaviour {
	[SerializeField] private int[] nums;
	[SerializeField] private UILabel[] numLBs;
	
	void OnEnable(){
		for(int i=0; i<4; i++){
			nums[i] = 0;
			numLBs[i].text = "0";
		}
	}
	
	public void OnMinus(){
		int num = int.Parse(UIButton.current.name);
		nums[num] = (int)Mathf.Repeat(nums[num]-1,10);
		numLBs[num].text = nums[num].ToString();
	}
	
	public void OnPlus(){
		int num = int.Parse(UIButton.current.name);
		nums[num] = (int)Mathf.Repeat(nums[num]+1,10);
		numLBs[num].text = nums[num].ToString();
	}
	public void OnOk(){
		
	}
	
}
