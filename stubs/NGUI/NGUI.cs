// Stand-in for NGUI's widgets, button, input, toggle, grid, centering and EventDelegate (UI package; widgets hold their state).
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public int depth;

	/// <summary>
	/// Ignored here, whereas NGUI's widget takes the new width and height.
	/// </summary>
	public void SetDimensions(int w, int h)
	{
	}
}

public class UILabel : UIWidget
{
	public string text = "";
}

public class UISprite : UIWidget
{
	public string spriteName;
	public float fillAmount = 1f;
}

public class UITexture : UIWidget
{
	public Texture mainTexture;
}

public class UIPanel : MonoBehaviour
{
	public int depth;
}

public class UI2DSpriteAnimation : MonoBehaviour
{
	/// <summary>
	/// Empty here, so no frames play, unlike NGUI's sprite animation.
	/// </summary>
	public void Play()
	{
	}
}

public static class NGUITools
{
	public static void SetActive(GameObject go, bool state)
	{
		if (go != null)
		{
			go.SetActive(state);
		}
	}
}

public class UIButton : MonoBehaviour
{
	public static UIButton current;
	public List<EventDelegate> onClick = new List<EventDelegate>();

	// As in NGUI, a button with a collider is enabled while its collider is.
	public bool isEnabled
	{
		get
		{
			Collider col = GetComponent<Collider>();
			return enabled && (col == null || col.enabled);
		}
		set
		{
			Collider col = GetComponent<Collider>();
			if (col != null)
			{
				col.enabled = value;
			}
			else
			{
				enabled = value;
			}
		}
	}

	// The tap: the host sends "OnClick" to the button's GameObject, as NGUI's UICamera does.
	public void OnClick()
	{
		if (current != null || !isEnabled)
		{
			return;
		}
		current = this;
		try
		{
			EventDelegate.Execute(onClick);
		}
		finally
		{
			current = null;
		}
	}
}

public class UIInput : MonoBehaviour
{
	public string defaultText;
	public List<EventDelegate> onChange = new List<EventDelegate>();
	[SerializeField] private string mValue = "";

	public string value
	{
		get { return mValue; }
		set
		{
			if (mValue == value)
			{
				return;
			}
			mValue = value;
			EventDelegate.Execute(onChange);
		}
	}
}

public class UIToggle : MonoBehaviour
{
	public List<EventDelegate> onChange = new List<EventDelegate>();
	[SerializeField] private bool mValue;

	public bool value
	{
		get { return mValue; }
		set
		{
			if (mValue == value)
			{
				return;
			}
			mValue = value;
			EventDelegate.Execute(onChange);
		}
	}

	public void OnClick()
	{
		// This stub has no toggle groups, so a click always flips the value.
		value = !value;
	}
}

public class UIGrid : MonoBehaviour
{
	public enum Arrangement { Horizontal, Vertical }
	public delegate void OnReposition();

	public Arrangement arrangement = Arrangement.Horizontal;
	public float cellWidth = 200f;
	public float cellHeight = 200f;
	public OnReposition onReposition;

	// Lays the active children out in order, in one line along the arrangement.
	public void Reposition()
	{
		int x = 0;
		for (int i = 0; i < transform.childCount; i++)
		{
			Transform t = transform.GetChild(i);
			if (!t.gameObject.activeSelf)
			{
				continue;
			}
			float z = t.localPosition.z;
			t.localPosition = arrangement == Arrangement.Horizontal ? new Vector3(cellWidth * x, 0, z) : new Vector3(0, -cellHeight * x, z);
			x++;
		}
		if (onReposition != null)
		{
			onReposition();
		}
	}
}

public class UICenterOnChild : MonoBehaviour
{
	public delegate void OnCenterCallback(GameObject centeredObject);
	/// <summary>
	/// Never called in this stub, which does no centering; NGUI calls it once a child is centered.
	/// </summary>
	public OnCenterCallback onCenter;
}

[Serializable]
public class EventDelegate
{
	public delegate void Callback();

	[Serializable]
	public class Parameter
	{
		public object value;
	}

	public MonoBehaviour target;
	public string methodName;
	public Parameter[] parameters;
	private Callback callback;

	public EventDelegate(Callback call)
	{
		callback = call;
	}

	public EventDelegate(MonoBehaviour target, string methodName)
	{
		this.target = target;
		this.methodName = methodName;
		ParameterInfo[] infos = FindMethod().GetParameters();
		parameters = new Parameter[infos.Length];
		for (int i = 0; i < infos.Length; i++)
		{
			Type type = infos[i].ParameterType;
			parameters[i] = new Parameter { value = type.IsValueType ? Activator.CreateInstance(type) : null };
		}
	}

	// Looked up from the target each time, so a copied delegate calls its own target; private methods too.
	private MethodInfo FindMethod()
	{
		for (Type t = target.GetType(); t != null; t = t.BaseType)
		{
			foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
			{
				if (m.Name == methodName)
				{
					return m;
				}
			}
		}
		throw new MissingMethodException(target.GetType().Name, methodName);
	}

	public bool Execute()
	{
		if (callback != null)
		{
			callback();
			return true;
		}
		if (target == null)
		{
			return false;
		}
		object[] args = Array.ConvertAll(parameters ?? new Parameter[0], p => p.value);
		FindMethod().Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null);
		return true;
	}

	public static void Set(List<EventDelegate> list, EventDelegate del)
	{
		list.Clear();
		list.Add(del);
	}

	public static void Execute(List<EventDelegate> list)
	{
		if (list == null)
		{
			return;
		}
		foreach (EventDelegate del in list.ToArray())
		{
			del.Execute();
		}
	}
}
