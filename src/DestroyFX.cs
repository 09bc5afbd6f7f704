using UnityEngine;

/// <summary>
/// A pooled effect that goes back to its pool through GameController.DespawnFX after lifeTime
/// seconds.
/// </summary>
public class DestroyFX : MonoBehaviour
{
	public GameController gameController;
	public float lifeTime = 1f;

	public void ManualStart()
	{
		Invoke("Despawn", lifeTime);
	}

	void Despawn()
	{
		gameController.DespawnFX(gameObject);
	}
}
