using UnityEngine;
using System.Collections;
using Facebook.MiniJSON;

public class FBUserInfo{
	[SerializeField]public string _id= string.Empty;
	[SerializeField]public string _name= string.Empty;

	[SerializeField]public string _score= string.Empty;

	/// <summary>
	/// Missing keys leave a field empty. Convert.ToString turns a null value into an empty string.
	/// </summary>
	public FBUserInfo(System.Collections.IDictionary data)
	{
		InitialzedData(data);
	}

	public void InitialzedData(System.Collections.IDictionary jsonString)
	{
		if (jsonString.Contains("id"))
			_id = System.Convert.ToString(jsonString["id"]);
		
		if (jsonString.Contains("name"))
			_name = System.Convert.ToString(jsonString["name"]);

		if (jsonString.Contains("score"))
			_score = System.Convert.ToString(jsonString["score"]);

		
	}
}
