/*
 * Shows one leaderboard row. Display writes the name from data into its label and requests the
 * user's picture from the Graph API, and the callback sets the texture. Callers must fill data
 * with at least "id" and "name" before calling Display.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Facebook.Unity;

public class ProfileDataDisplay : MonoBehaviour
{
	public IDictionary<string,object> data;
	public IDictionary<string, object> score;
	public UILabel userName;
	public UILabel userScore;
	public UITexture userImage;

	public UISprite[] ranking;
	public UILabel userRank;

	public UISprite panel;

	private string userId;

	private string UserId
	{
		get
		{
			// Reads the id from data on every call, not from the userId field.
			return (string)data["id"];
		}
		set
		{
			userId = value;
		}
	}

	public void Display()
    {
		GetProfilePicture();
		userName.text = data["name"].ToString();
	}

	public void GetProfilePicture()
	{
		FB.API(UserId+"/picture",HttpMethod.GET,APIProfilePictureCallback);
	}

	public void  APIProfilePictureCallback(IGraphResult result)
	{
	    if (result.Error == null)
        {
            userImage.mainTexture = result.Texture;
        }
        else
        {
            Debug.Log(" error : " + result.Error);
        }
    }
}
