/*
 * Gives subclass T one shared scene-wide instance, claimed by the first object to run Awake or
 * found lazily on first access.
 */
using UnityEngine;

public class ElnovexSingleton<T>:MonoBehaviour where T:MonoBehaviour {
	#region Variable Declaration
	private static T _instance;
	#endregion
	#region Properties
	public static T instance {
		get {
			// A destroyed object also compares equal to null here, so the scene is searched again.
			if(_instance == null) {
				_instance = FindObjectOfType<T>();
				if(_instance == null) {
					Debug.LogError("No active " + typeof(T).Name + " object found in this scene!");
				}
			}

			return _instance;
		}
	}
	#endregion
	#region Monobehaviour
	protected virtual void Awake() {
		if(_instance != null && _instance != this as T) {
			Debug.LogError("Multiple " + typeof(T).Name + " objects found in this scene!");
		}
		else {
			_instance = this as T;
		}
	}
	#endregion
}
