using System.Reflection;
using UnityEngine;

namespace Host
{
	/// <summary>
	/// Small helpers the scene builders use to make objects as the editor scenes held them. No art:
	/// labels and sprites are blank placeholders.
	/// </summary>
	public static class Build
	{
		public static GameObject Obj(string name, Transform parent = null, bool active = true)
		{
			var go = new GameObject(name);
			if (parent != null) go.transform.SetParent(parent, false);
			if (!active) go.SetActive(false);
			return go;
		}

		public static T Add<T>(string name, Transform parent = null) where T : Component
		{
			return Obj(name, parent).AddComponent<T>();
		}

		public static UILabel Label(string name, Transform parent, string text = "")
		{
			UILabel label = Add<UILabel>(name, parent);
			label.text = text;
			return label;
		}

		/// <summary>A button whose first child holds its label, as the popups expect.</summary>
		public static UIButton Button(string name, Transform parent, string text = "", MonoBehaviour target = null, string method = null)
		{
			UIButton button = Add<UIButton>(name, parent);
			button.gameObject.AddComponent<BoxCollider>();
			Label(name + "-label", button.transform, text);
			if (target != null) EventDelegate.Set(button.onClick, new EventDelegate(target, method));
			return button;
		}

		/// <summary>Sets a field the inspector would set, private [SerializeField] ones included.</summary>
		public static void Set(object target, string field, object value)
		{
			System.Type type = target.GetType();
			FieldInfo info = null;
			while (info == null && type != null)
			{
				info = type.GetField(field, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
				type = type.BaseType;
			}
			info.SetValue(target, value);
		}

		public static Camera Camera(string name, Transform parent = null, bool main = true)
		{
			Camera cam = Add<Camera>(name, parent);
			cam.orthographic = true;
			cam.transform.position = new Vector3(0, 0, -10);
			if (main) cam.gameObject.tag = "MainCamera";
			return cam;
		}
	}
}
