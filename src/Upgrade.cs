/*
 * Upgrade screen object that exposes the most recently awakened instance statically, holds the
 * upgrade config and item prefab, and reports the screen view to analytics on Awake.
 */
using UnityEngine;

public class Upgrade : MonoBehaviour
{
	public static Upgrade instance;
	public static Upgrade Instance
	{
		get { return instance; }
	}
	[SerializeField] public UpgradeConfig config;
	[SerializeField] public Transform itemPrefab;

	public void Awake(){
		instance = this;
		AnalyticsClass.Instance.SendView("Upgrade Screen");
	}
	
	public void OnEnable()
	{
	}
}
