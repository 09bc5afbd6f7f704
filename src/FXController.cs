using UnityEngine;

/// <summary>
/// Holds the player's effects, such as the magnet aura.
/// </summary>
public class FXController : MonoBehaviour
{
	public static FXController Instance { get; private set; }

	public Aura aura;

	void Awake()
	{
		Instance = this;
	}

	public void DespawnAura()
	{
		aura.DeactivateAura();
	}
}
