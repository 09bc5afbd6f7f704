/*
 * Holds a user's id, name and score as strings, filled from a deserialized dictionary; any missing
 * key leaves its field as an empty string.
 */
using UnityEngine;
using System.Collections;
using Facebook.MiniJSON;

public class FBUserInfo{
	[SerializeField]public string _id= string.Empty;
	[SerializeField]public string _name= string.Empty;

	[SerializeField]public string _score= string.Empty;

	public FBUserInfo(System.Collections.IDictionary data)
	{
		InitialzedData(data);
	}

	public void InitialzedData(System.Collections.IDictionary data)
	{
		if (data.Contains("id"))
			_id = System.Convert.ToString(data["id"]);
		
		if (data.Contains("name"))
			_name = System.Convert.ToString(data["name"]);

		if (data.Contains("score"))
			_score = System.Convert.ToString(data["score"]);

		
	}
}
