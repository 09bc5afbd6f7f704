/*
 * Holds references to the parts of one costume card that CostumeGroupDisplay fills in and tints.
 */
using UnityEngine;

public class CostumeItemDisplay : MonoBehaviour
{
	public GameObject[] costumes;
	public Renderer hair;
	public Renderer body;
	public GameObject screenAmbient;
	public Animator action;
	public UILabel costumeName;
	public GameObject descriptionPanel;
	public UILabel description;
	public UIButton button;
	public UILabel buttonLabel;
	public string itemName;
}
