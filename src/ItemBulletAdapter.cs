/*
 * Subscribes an empty handler to the centering component's onCenter event while enabled.
 */
using UnityEngine;

public class ItemBulletAdapter : MonoBehaviour {

	[SerializeField]
	private UICenterOnChild center;
	[SerializeField]
	private UIToggle toggle;

	private void OnEnable()
	{
		// Removing before adding keeps a single subscription even if OnEnable runs twice.
		center.onCenter -= OnCenterCallback;
		center.onCenter += OnCenterCallback;
	}
	
	private void OnDisable()
	{
		center.onCenter -= OnCenterCallback;
	}
	
	public void OnCenterCallback (GameObject centeredObject)
	{
		
	}
}
