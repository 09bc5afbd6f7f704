using UnityEngine;

/// <summary>
/// A pooled effect that goes back to its pool through GameController.DespawnFX after its time.
/// </summary>
public class DestroyFX : MonoBehaviour
{
	public GameController gameController;

	public void ManualStart()
	{
	}
}
