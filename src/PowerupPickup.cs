/*
 * Powerup pickup whose type decides which one of its four sprites is visible. Rerolling only
 * happens while the character is in the EMPRESS or FORCE_EMPRESS state. If an EMPRESS pickup then
 * touches a trigger tagged RerollItem, it becomes a random other type. If the game controller does
 * not list the rolled type as available, the pickup is despawned instead.
 */
using UnityEngine;

public class PowerupPickup : MonoBehaviour {

	public PowerupType myType;

	public SpriteRenderer empressSprite;
	public SpriteRenderer partySprite;
	public SpriteRenderer magnetSprite;
	public SpriteRenderer kachingSprite;

	public enum PowerupType {
		EMPRESS,
		PARTY,
		MAGNET,
		KACHING,
		NONE
	}

	// Use this for initialization
	void Start () {
	
	}

	public void SetType(PowerupType newType)
	{
		myType = newType;
		// NONE has no case, so setting it changes myType to NONE but leaves the sprites as they
		// were.
		switch (newType) {
		case PowerupType.EMPRESS:
			empressSprite.gameObject.SetActive (true);
			partySprite.gameObject.SetActive (false);
			magnetSprite.gameObject.SetActive (false);
			kachingSprite.gameObject.SetActive (false);
			break;
		case PowerupType.PARTY:
			empressSprite.gameObject.SetActive (false);
			partySprite.gameObject.SetActive (true);
			magnetSprite.gameObject.SetActive (false);
			kachingSprite.gameObject.SetActive (false);
			break;
		case PowerupType.MAGNET:
			empressSprite.gameObject.SetActive (false);
			partySprite.gameObject.SetActive (false);
			magnetSprite.gameObject.SetActive (true);
			kachingSprite.gameObject.SetActive (false);
			break;
		case PowerupType.KACHING:
			empressSprite.gameObject.SetActive (false);
			partySprite.gameObject.SetActive (false);
			magnetSprite.gameObject.SetActive (false);
			kachingSprite.gameObject.SetActive (true);
			break;
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnTriggerEnter(Collider other)
	{
		if (other.tag == "RerollItem")
		{
			if (CharacterBehavior.Instance.charState == CharacterBehavior.CharacterState.EMPRESS ||
				CharacterBehavior.Instance.charState == CharacterBehavior.CharacterState.FORCE_EMPRESS)
			{				
				if (myType == PowerupType.EMPRESS)
				{
					RerollItem ();
				}
			}			
		}	
	}

	public void RerollItem()
	{
		// The integer Range excludes its maximum, so randomNum runs from 0 to 99.
		int randomNum = UnityEngine.Random.Range (0, 100);

		// The thresholds split 0–99 into 0–33 (34 values, PARTY), 34–66 (33 values, MAGNET) and
		// 67–99 (33 values, KACHING); for example, 50 picks MAGNET.
		if (randomNum <= 33) {
			if (CharacterBehavior.Instance.gameController.GetAvailablePowerups ().Contains (PowerupType.PARTY)) {
				SetType (PowerupType.PARTY);
			} else {
				// An unavailable rolled type despawns the pickup rather than trying another type.
				CharacterBehavior.Instance.gameController.DespawnFX (gameObject);
			}
		} else if (randomNum > 33 && randomNum <= 66) {
			if (CharacterBehavior.Instance.gameController.GetAvailablePowerups().Contains(PowerupType.MAGNET)){
				SetType (PowerupType.MAGNET);
			} else {
				CharacterBehavior.Instance.gameController.DespawnFX (gameObject);
			}
		} else {
			if (CharacterBehavior.Instance.gameController.GetAvailablePowerups().Contains(PowerupType.KACHING))
			
				SetType (PowerupType.KACHING);
			else
				CharacterBehavior.Instance.gameController.DespawnFX (gameObject);
		}
	}
}
