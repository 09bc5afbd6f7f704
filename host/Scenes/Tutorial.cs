using PathologicalGames;
using UnityEngine;

namespace Host
{
	public static partial class Scenes
	{
		/// <summary>
		/// The arrows the menu tutorial points with, in their own pool kept through every scene (apart from the
		/// tutorial, whose copy on an area select reload would otherwise take the pool's name and drop it).
		/// </summary>
		static partial void PersistentTutorial(HostOptions options)
		{
			SpawnPool pool = Build.Add<SpawnPool>("tutorial");
			pool.gameObject.AddComponent<DontDestroy>();
			foreach (string arrow in new[] { "arrow-area", "arrow-booster", "arrow-swipe", "arrow-upgrade", "arrow-unlock", "arrow-play" })
			{
				UISprite sprite = Build.Add<UISprite>(arrow);
				sprite.spriteName = "tutorial-arrow";
				pool.AddPrefab(Engine.AsPrefab(sprite.gameObject).transform);
			}
		}

		/// <summary>
		/// The menu tutorial as area select holds it (its listener reads the level map as it starts): the adapter,
		/// which keeps itself through later scenes (a reload's copy destroys itself, as every copy does once the
		/// first run is over), its phrases and the listener beside it; the window beside it points at it.
		/// </summary>
		static void Tutorial(WindowAdapter window)
		{
			GameObject root = Build.Obj("InGameTutorial");
			InGameTutorialAdapter adapter = root.AddComponent<InGameTutorialAdapter>();
			adapter.config = Resources.Load<InGameTutorialConfig>("InGameTutorialConfig");
			adapter.listener = Build.Add<InGameTutorialListener>("InGameTutorialListener", root.transform);
			window.tutorial = root;
		}
	}
}
