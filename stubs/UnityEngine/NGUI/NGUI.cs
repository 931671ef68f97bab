// Stand-in for the NGUI widgets the scripts use: labels, sprites, buttons and the scroll view.
// Nothing is drawn; the host reads the text, sprite names and colours, and taps buttons.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public Color color = Color.white;

	public float alpha {
		get { return color.a; }
		set { color.a = value; }
	}
}

public class UILabel : UIWidget
{
	public string text = string.Empty;
}

public class UISprite : UIWidget
{
	public string spriteName;
}

public class UIButton : MonoBehaviour
{
	/// <summary>The button whose tap is being handled.</summary>
	public static UIButton current;

	public bool isEnabled = true;
	public string normalSprite;

	/// <summary>For the host: a disabled or inactive button takes no tap and gives false.</summary>
	public bool Tap(System.Action onClick)
	{
		if (!isEnabled || !enabled || !gameObject.activeInHierarchy) {
			return false;
		}
		UIButton last = current;
		current = this;
		try {
			onClick();
		} finally {
			current = last;
		}
		return true;
	}
}

public class UIScrollView : MonoBehaviour
{
	public void ResetPosition()
	{
	}
}

public static class NGUITools
{
	public static float soundVolume = 1f;
}
