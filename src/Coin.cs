using UnityEngine;

/// <summary>
/// A coin spawned for a sector: the player collects it for the value of its type, the magnet pulls
/// it to her, and ka-ching raises it one type while it runs.
/// </summary>
public class Coin : MonoBehaviour
{
	public GameController gameController;
	public int originalCoinType;
	/// <summary>
	/// The value of each coin type, lowest first.
	/// </summary>
	public int[] coinValues = { 1, 5, 10 };
	public float magnetRange = 5f;
	public float magnetSpeed = 8f;
	int coinType;

	public void SetOriginalCoinType(int coinType)
	{
		originalCoinType = coinType;
		this.coinType = coinType;
	}

	/// <summary>
	/// 1 raises the coin one type (ka-ching), 0 puts back its own type, -1 takes one ka-ching step
	/// off; it never goes below its own type nor above the last.
	/// </summary>
	public void UpgradeCoin(int step)
	{
		coinType = step == 0 ? originalCoinType : Mathf.Clamp(coinType + step, originalCoinType, coinValues.Length - 1);
	}

	void Update()
	{
		if (gameController.isMagnetActive)
		{
			Vector3 target = gameController.player.transform.position;
			if (Vector3.Distance(transform.position, target) < magnetRange)
			{
				transform.position = Vector3.Lerp(transform.position, target, magnetSpeed * gameController.masterTimeDelta);
			}
		}
	}

	void OnTriggerEnter(Collider other)
	{
		if (other.GetComponent<CharacterBehavior>() != null)
		{
			gameController.AddCoin(coinValues[coinType]);
			gameController.DespawnFX(this);
		}
	}

	/// <summary>
	/// Coins left below the view go back to the pool, as bubbles do.
	/// </summary>
	void OnTriggerStay(Collider other)
	{
		if (other.tag == "GameOver")
		{
			gameController.DespawnFX(this);
		}
	}
}
