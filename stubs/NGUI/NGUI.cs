// Stand-in for the NGUI asset package: widgets that hold their state (label text, sprite name,
// alpha and color, slider value, image-button sprites, panel clip range, checkbox state) and the
// click listener. Nothing is drawn: there is no renderer.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public Color color = Color.white;
	public float alpha { get { return color.a; } set { color.a = value; } }
	/// <summary>Would size the widget to its atlas sprite's pixels; there is no atlas here.</summary>
	public virtual void MakePixelPerfect() { }
}

public class UISprite : UIWidget
{
	public string spriteName = string.Empty;
}

public class UIFilledSprite : UISprite
{
}

public class UILabel : UIWidget
{
	public string text = string.Empty;
}

public class UIPanel : MonoBehaviour
{
	public Vector4 clipRange;
}

public class UIAnchor : MonoBehaviour
{
}

public class UICamera : MonoBehaviour
{
}

public class UISlider : MonoBehaviour
{
	public float sliderValue;
}

public class UICheckbox : MonoBehaviour
{
	public bool isChecked;
}

public class UIImageButton : MonoBehaviour
{
	public UISprite target;
	public string normalSprite = string.Empty;
	public string hoverSprite = string.Empty;
	public string pressedSprite = string.Empty;
}

public static class NGUITools
{
	public static void SetActive(GameObject go, bool state) { go.SetActive(state); }
}

/// <summary>Receives the click message sent to its object and hands it to onClick.</summary>
public class UIEventListener : MonoBehaviour
{
	public delegate void VoidDelegate(GameObject go);
	public VoidDelegate onClick;

	public static UIEventListener Get(GameObject go)
	{
		UIEventListener listener = go.GetComponent<UIEventListener>();
		return listener != null ? listener : go.AddComponent<UIEventListener>();
	}

	void OnClick() { if (onClick != null) onClick(gameObject); }
}
