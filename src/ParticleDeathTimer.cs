using UnityEngine;
using PathologicalGames;

/// <summary>
/// Destroys its own object once despawnTime seconds of active time have passed; fxPool and isActive
/// are not read here.
/// </summary>
public class ParticleDeathTimer : MonoBehaviour {

	public float despawnTime;
	float timer=0f;
	public SpawnPool fxPool;
	public bool isActive;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		if (gameObject.activeSelf) {
			timer += Time.deltaTime;
			if (timer >= despawnTime) {
				Destroy (gameObject);
				timer = 0;				
			}
		}
	}
}
