/*
 * Evaluate forwards to the upgrade group's Refresh, which redraws each row's level state.
 */
using UnityEngine;

public class UpgradePage : MonoBehaviour
{
	[SerializeField] private UpgradeGroupDisplay upgradeGroup;

	void Start () 
	{
		
	}
	
	void Update () 
	{
	}
	
	public void Evaluate()
	{
		upgradeGroup.Refresh();
	}
}
