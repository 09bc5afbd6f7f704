// Stand-in for Unity's UnityEngine.GameObject (engine, plain stand-in).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> comps = new List<Component>();
		internal SceneBook.Data home;
		bool active = true;

		public GameObject(string name)
		{
			this.name = name;
			comps.Add(new Transform { go = this });
			Engine.Register(this);
		}

		public Transform transform { get { return (Transform)comps[0]; } }
		public GameObject gameObject { get { return this; } }
		/// <summary>
		/// Any string is accepted as a tag here, whereas Unity throws when a tag is set that is not
		/// defined in the project.
		/// </summary>
		public string tag { get; set; } = "Untagged";
		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy { get { return active && (transform.par == null || transform.par.go.activeInHierarchy); } }

		public void SetActive(bool value)
		{
			if (active != value)
			{
				active = value;
				Engine.Refresh(this, true);
			}
		}

		internal void SetActiveQuiet(bool value) { active = value; }

		public bool CompareTag(string tag) { return this.tag == tag; }

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type type)
		{
			var c = (Component)Activator.CreateInstance(type, true);
			Attach(c);
			Engine.Refresh(this, false);
			return c;
		}

		internal void Attach(Component c)
		{
			c.go = this;
			comps.Add(c);
			c.Attached();
		}

		public T GetComponent<T>()
		{
			foreach (Component c in comps)
			{
				if (c is T t && !c.destroyed)
				{
					return t;
				}
			}
			return default(T);
		}

		public T[] GetComponents<T>() { return comps.Where(c => !c.destroyed).OfType<T>().ToArray(); }
		public T GetComponentInChildren<T>() { return GetComponentsInChildren<T>().FirstOrDefault(); }
		public T[] GetComponentsInChildren<T>() { return Tree(false).SelectMany(g => g.comps).Where(c => !c.destroyed).OfType<T>().ToArray(); }

		// This object and its descendants, depth first; inactive ones (and what is under them) left out unless asked.
		internal IEnumerable<GameObject> Tree(bool includeInactive)
		{
			if (!includeInactive && !activeInHierarchy)
			{
				yield break;
			}
			var stack = new Stack<Transform>();
			stack.Push(transform);
			while (stack.Count > 0)
			{
				Transform t = stack.Pop();
				if (!includeInactive && !t.go.active)
				{
					continue;
				}
				yield return t.go;
				for (int i = t.kids.Count - 1; i >= 0; i--)
				{
					stack.Push(t.kids[i]);
				}
			}
		}

		/// <summary>
		/// No error is logged here when no behaviour has the method, whereas Unity's SendMessage
		/// defaults to RequireReceiver and logs one.
		/// </summary>
		public void SendMessage(string methodName) { Engine.Send(this, methodName, null, false); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { Engine.Send(this, methodName, value, options == SendMessageOptions.RequireReceiver); }

		public void BroadcastMessage(string methodName, object value, SendMessageOptions options)
		{
			bool found = false;
			foreach (GameObject g in Tree(false).ToList())
			{
				found |= Engine.Send(g, methodName, value, false);
			}
			if (!found && options == SendMessageOptions.RequireReceiver)
			{
				Debug.LogError("BroadcastMessage " + methodName + " has no receiver!");
			}
		}

		public static GameObject Find(string name) { return Engine.FindGameObject(name); }
		public static GameObject[] FindGameObjectsWithTag(string tag) { return Engine.Live().Where(g => g.tag == tag && g.activeInHierarchy).ToArray(); }
	}
}
