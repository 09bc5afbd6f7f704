/*
 * A component holding a user's name, score text and picture texture, with no behavior.
 */
using UnityEngine;

public class ProfileData : MonoBehaviour {

	public string userName;
	public string userScore;
	public Texture2D userImage;
}
