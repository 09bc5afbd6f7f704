/*
 * Raises the static Register event with its GameObject's name when enabled, and Unregister when
 * disabled or destroyed. Each is raised only if the event has a subscriber and a MadLevelAdapter
 * exists in the scene.
 */
using UnityEngine;

public class RegisterPopup : MonoBehaviour 
{
	private void OnEnable()
	{
		if(Register != null)
		{
			MadLevelAdapter mad = FindObjectOfType<MadLevelAdapter>();
			if(mad != null)
			{
				Register(this.name);
			}
		}
	}
	
	private void OnDisable()
	{
		if(Unregister != null)
		{
			MadLevelAdapter mad = FindObjectOfType<MadLevelAdapter>();
			if(mad != null)
			{
				Unregister(this.name);
			}
		}
	}
	
	/// <summary>
	/// An active object being destroyed also gets OnDisable first, so Unregister may fire twice for
	/// one name.
	/// </summary>
	private void OnDestroy()
	{
		if(Unregister != null)
		{
			MadLevelAdapter mad = FindObjectOfType<MadLevelAdapter>();
			if(mad != null)
			{
				Unregister (this.name);
			}
		}
	}
	
	public delegate void OnPopupEnterDelegate(string mode);
	public static event OnPopupEnterDelegate Register;
	
	public delegate void OnPopupExitDelegate(string mode);
	public static event OnPopupExitDelegate Unregister;
}
