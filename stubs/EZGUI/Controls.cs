// Replacement for the EZ GUI toolkit's controls, written from the game scripts' calls: not the
// toolkit. Texts, sprites, buttons, toggles and a scroll list; a pointer event reaches a control
// through IUIObject.OnInput.
using UnityEngine;

public struct POINTER_INFO
{
	public enum INPUT_EVENT
	{
		NO_CHANGE,
		PRESS,
		RELEASE,
		TAP,
		MOVE,
		MOVE_OFF,
		RELEASE_OFF,
		DRAG
	}

	public INPUT_EVENT evt;
}

public delegate void EZInputDelegate(ref POINTER_INFO ptr);

public interface IUIObject
{
	void AddInputDelegate(EZInputDelegate del);

	void OnInput(ref POINTER_INFO ptr);
}

public class SpriteText : MonoBehaviour
{
	public string Text { get; set; } = "";
}

public class PackedSprite : MonoBehaviour
{
	/// <summary>The animation shown last.</summary>
	public string CurrentAnimation { get; private set; } = "";

	/// <summary>The colour shown last.</summary>
	public Color Color { get; private set; } = Color.white;

	public void PlayAnim(string name)
	{
		CurrentAnimation = name;
	}

	public void PlayAnim(int index)
	{
		CurrentAnimation = index.ToString();
	}

	public void SetColor(Color color)
	{
		Color = color;
	}
}

/// <summary>A TAP on an enabled button calls methodToInvoke on scriptWithMethodToInvoke; a
/// disabled one ignores input.</summary>
public class UIButton : MonoBehaviour, IUIObject
{
	public bool controlIsEnabled = true;
	public MonoBehaviour scriptWithMethodToInvoke;
	public string methodToInvoke = "";
	public float width;
	public float height;
	private EZInputDelegate inputDelegate;

	public void SetSize(float width, float height)
	{
		this.width = width;
		this.height = height;
	}

	public void AddInputDelegate(EZInputDelegate del)
	{
		inputDelegate += del;
	}

	public void OnInput(ref POINTER_INFO ptr)
	{
		if (!controlIsEnabled)
		{
			return;
		}
		inputDelegate?.Invoke(ref ptr);
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			Tapped();
			if (scriptWithMethodToInvoke != null && methodToInvoke != "")
			{
				Engine.FindMethod(scriptWithMethodToInvoke.GetType(), methodToInvoke).Invoke(scriptWithMethodToInvoke, null);
			}
		}
	}

	protected virtual void Tapped()
	{
	}
}

/// <summary>A TAP moves the toggle to its next state, wrapping, before its method is called.</summary>
public class UIStateToggleBtn : UIButton
{
	public int stateCount = 2;

	public int StateNum { get; private set; }

	public void SetToggleState(int stateNum)
	{
		StateNum = stateNum;
	}

	protected override void Tapped()
	{
		StateNum = (StateNum + 1) % stateCount;
	}
}

/// <summary>ScrollPosition runs from 0 (first item) to 1 (last item).</summary>
public class UIScrollList : MonoBehaviour
{
	public GameObject[] sceneItems = new GameObject[0];
	private float target;
	private float speed;

	public float ScrollPosition { get; private set; }

	public void ScrollToItem(int index, float scrollTime)
	{
		target = Mathf.Clamp01(index / (float)(sceneItems.Length - 1));
		speed = scrollTime > 0 ? Mathf.Abs(target - ScrollPosition) / scrollTime : float.MaxValue;
	}

	private void Update()
	{
		float step = speed * Time.deltaTime;
		ScrollPosition = Mathf.Abs(target - ScrollPosition) <= step ? target : ScrollPosition + (target > ScrollPosition ? step : -step);
	}
}
