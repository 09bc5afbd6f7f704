/*
 * One timer icon that shows a single sprite for its type and a cover fill for progress. Reset
 * re-enables every sprite and clears the fill so that a pooled icon starts clean.
 */
using UnityEngine;

public class TimerIcon : MonoBehaviour
{
	public enum TimerIconType
	{
		BOOSTER_1,
		BOOSTER_2,
		KACHING,
		PARTY,
		EMPRESS,
		MAGNET,

	}

	public UISprite coverFill;
	public UISprite[] iconSprites;


	public TimerIconType iconType;

	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}

	public void SetIconType(TimerIconType newType)
	{
		iconType = newType;
		// The sprite order differs from the enum order: EMPRESS uses sprite 2, KACHING 3, MAGNET 4
		// and PARTY 5, so iconSprites must follow this switch.
		switch(newType)
		{
			case TimerIconType.BOOSTER_1:
				EnableDisableIcons(0);
				break;

			case TimerIconType.BOOSTER_2:
				EnableDisableIcons(1);
				break;

			case TimerIconType.EMPRESS:
				EnableDisableIcons(2);
				break;

			case TimerIconType.KACHING:
				EnableDisableIcons(3);
				break;

			case TimerIconType.MAGNET:
				EnableDisableIcons(4);
				break;

			case TimerIconType.PARTY:
				EnableDisableIcons(5);
				break;
		}
	}

	/// <summary>
	/// An idx outside the array hides every sprite.
	/// </summary>
	public void EnableDisableIcons(int idx)
	{
		for(int i = 0; i < iconSprites.Length; i ++)
		{
			if(i == idx)
			{
				iconSprites[i].enabled = true;
			}
			else
			{
				iconSprites[i].enabled = false;
			}
		}
	}

	public void Reset()
	{
		foreach(UISprite s in iconSprites)
		{
			s.enabled = true;
		}

		coverFill.fillAmount = 0;
	}

	public void UpdateCoverFill(float percentage)
	{
		// TimerIconManager removes the icon once this value reaches 1.
		coverFill.fillAmount = percentage;
	}

}
