using Elnovex;
using PathologicalGames;
using UnityEngine;

namespace Host
{
	public static partial class Scenes
	{
		/// <summary>GoodPopupManager with its decors and the "Popup" pool of popup prefabs.</summary>
		public static void Popups()
		{
			GameObject root = Build.Obj("PopupManager");
			root.AddComponent<DontDestroy>();
			root.AddComponent<UIPanel>();
			GoodPopupManager manager = root.AddComponent<GoodPopupManager>();
			Build.Set(manager, "despawnDelay", 0.2f);
			Build.Set(manager, "overlay", Build.Obj("overlay", root.transform, false));
			SpawnPool pool = Build.Add<SpawnPool>("Popup", root.transform);
			pool.poolName = "Popup";
			pool.AddPrefab(Window<GoodPopupWindow>("Generic-2Button", 2).transform);
		}

		/// <summary>A window popup prefab: title, body and buttons whose first child holds the label.</summary>
		static T Window<T>(string name, int buttons) where T : GoodPopupWindow
		{
			GameObject go = Build.Obj(name);
			T popup = go.AddComponent<T>();
			Build.Set(popup, "titleLabel", Build.Label("title", go.transform));
			Build.Set(popup, "bodyLabel", Build.Label("body", go.transform));
			for (int i = 0; i < buttons; i++) Build.Button("button-" + i, go.transform);
			Engine.AsPrefab(go);
			return popup;
		}
	}
}
