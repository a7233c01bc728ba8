// Stand-in for the NGUI widgets the scripts use: UIWidget, UILabel, UISlicedSprite, UIImageButton, UISlider, UIButtonMessage.
using AnimationOrTween;
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public Color color = Color.white;
}

public class UILabel : UIWidget
{
	public string text = "";
}

public class UISlicedSprite : UIWidget
{
	public string spriteName;
}

public class UIImageButton : MonoBehaviour
{
	public UIWidget target;
}

/// <summary>A change of value sends functionName to eventReceiver.</summary>
public class UISlider : MonoBehaviour
{
	public GameObject eventReceiver;
	public string functionName;
	float value = 1f;

	public float sliderValue
	{
		get { return value; }
		set
		{
			float v = Mathf.Clamp(value, 0f, 1f);
			if (v == this.value)
				return;
			this.value = v;
			if (eventReceiver && !string.IsNullOrEmpty(functionName))
				eventReceiver.SendMessage(functionName, v, SendMessageOptions.DontRequireReceiver);
		}
	}
}

/// <summary>Sends functionName to target, or to its own object when target is unset, on its trigger.</summary>
public class UIButtonMessage : MonoBehaviour
{
	public GameObject target;
	public string functionName;
	public Trigger trigger = Trigger.OnClick;

	void OnClick()
	{
		if (enabled && trigger == Trigger.OnClick)
			Send();
	}

	void OnPress(bool isPressed)
	{
		if (enabled && ((isPressed && trigger == Trigger.OnPressTrue) || (!isPressed && trigger == Trigger.OnPressFalse)))
			Send();
	}

	void Send()
	{
		if (!string.IsNullOrEmpty(functionName))
			(target ? target : gameObject).SendMessage(functionName, SendMessageOptions.DontRequireReceiver);
	}
}
