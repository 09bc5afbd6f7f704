/*
 * Pages through a tutorial from a config asset and shows one sprite name and one instruction per
 * page. Next and Previous shift a 1-based page counter, and Evaluate redraws the page.
 */
using UnityEngine;

public class HowToPlayConfigDisplay : MonoBehaviour
{
	[SerializeField]
	public HowToPlayConfig config;

	[SerializeField]
	public HowToPlayDisplay display;

	private int pageCount = 1;

	// Use this for initialization
	void Start ()
	{
		Evaluate ();
	}

	void Awake()
	{
	

	}
	// Update is called once per frame
	void Update ()
	{
	   
	}

	public void Evaluate()
	{

		// Page 1 uses a larger sprite size and hides Previous, the last page hides Next, and
		// middle pages show both buttons.
		if (pageCount == 1) {
			display.tutorialSprite.SetDimensions (415, 660);
			display.previous.gameObject.SetActive (false);
			display.next.gameObject.SetActive (true);
		} else if (pageCount == config.tutorialSprites.Count) {
			display.next.gameObject.SetActive (false);
			display.previous.gameObject.SetActive (true);
			display.tutorialSprite.SetDimensions (326, 560);
		} else 
		{
			display.tutorialSprite.SetDimensions (326, 560);
			display.previous.gameObject.SetActive (true);
			display.next.gameObject.SetActive (true);
		}
		// Pages are 1-based, so page 1 reads index 0; both lists need at least as many entries as
		// there are pages.
		display.tutorialSprite.spriteName = config.tutorialSprites [pageCount - 1];
		display.tutorialInstruction.text = config.tutorialInstructions [pageCount - 1];
	}

	public void Next()
	{
		pageCount++;
		Evaluate ();
	}

	public void Previous()
	{
	    pageCount--;
		Evaluate ();
	}

}
