using UnityEngine;

/// <summary>
/// A coin in a sector: collected for its value, pulled by the magnet, upgraded during ka-ching.
/// </summary>
public class Coin : MonoBehaviour
{
	public GameController gameController;
	public int originalCoinType;

	public void SetOriginalCoinType(int coinType)
	{
		originalCoinType = coinType;
	}

	/// <summary>
	/// 1 upgrades the coin (ka-ching), 0 puts back its own type, -1 ends the ka-ching upgrade.
	/// </summary>
	public void UpgradeCoin(int step)
	{
	}
}
