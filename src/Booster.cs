/*
 * Exposes the scene's booster configuration through a static instance that whichever Booster
 * awakes last sets.
 */
using UnityEngine;
using PathologicalGames;

public class Booster : MonoBehaviour {

	[SerializeField]
	public BoosterConfig config;

	public static Booster instance;

	public static Booster Instance {

		get {

			return instance;

		}

	}

	public void Awake() {

		instance = this;

	}

}
