/*
 * When a Bubble-tagged collider enters this trigger, it spawns explosion effects on that bubble,
 * despawns it, plays a sound and adds points.
 */
using UnityEngine;
using DarkTonic.MasterAudio;

public class BubbleBurster : MonoBehaviour
{
	public GameController gameController = null;
	/// <summary>
	/// Names the MasterAudio sound group played on each burst.
	/// </summary>
	[SoundGroupAttribute]
	public string ballSound;
	
	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
	
	private void OnTriggerEnter(Collider other)
	{
		if (other.tag == "Bubble")
		{
			gameController.CreateFX("eop_discoball_explode001", other.gameObject);
			gameController.DespawnFX(other.gameObject.GetComponent<Bubble>());
			
			MasterAudio.PlaySound(ballSound);
			
			// Points by priority: the EMPRESS state earns 100, then partying earns 75, otherwise
			// 50.
			if (gameController.player.charState == CharacterBehavior.CharacterState.EMPRESS)
			{
				gameController.UpdateScore(100);
			}
			else if (gameController.isPartying)
			{
				gameController.UpdateScore(75);
			}
			else
			{
				gameController.UpdateScore(50);
			}
		}
	}
}
