/*
 * Serializable record of one tutorial step's instruction, paired ball, hotspot position and
 * advance flag.
 */
using UnityEngine;

[System.Serializable]
public class TutorialStep {

	public string instruction;
	public GameObject pairedBall;
	public bool directMoveToNextStep;
	public Vector3 hotSpotLocation;
}
