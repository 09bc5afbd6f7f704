/*
 * A window that carries a duration value, readable and settable through Duration.
 */
using UnityEngine;

public class GoodPopupTimed : GoodPopupWindow
{
	private float duration;
	public float Duration { get { return duration; } set { duration = value; } }
}
