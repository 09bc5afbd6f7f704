/*
 * Asset holding parallel lists of tutorial sprite names and instruction texts, one entry per page.
 */
using UnityEngine;
using System.Collections.Generic;

public class HowToPlayConfig : ScriptableObject
{
	[SerializeField]
	public List<string> tutorialSprites;

	[SerializeField]
	public List<string> tutorialInstructions;
}
