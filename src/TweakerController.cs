/*
 * Provides an in-game panel for tuning character movement: mass, force, friction, maximum vertical
 * speed and lerp. Settings persist as one pipe-separated line in a text file under the persistent
 * data path, and Start loads that file or creates it from the current values. Opening the panel
 * reloads the file, pauses time and fills the inputs; closing it parses the inputs back, resumes
 * time and rewrites the file.
 */
using UnityEngine;

public class TweakerController : MonoBehaviour {

    public bool useSaveFile = true;

    public CharacterBehavior charBehavior;

    public UIInput massInput;
    public UIInput forceInput;
    public UIInput frictionInput;
    public UIInput maxYSpeedInput;
    public UIInput lerpInput;

    public GameObject tweakerButton;
    public GameObject closeButton;

    public GameObject popupParent;

    string filePath;

	// Use this for initialization
	void Start () {
        popupParent.SetActive(false);

        // The file sits under the persistent data path, which stays writable on a device.
        filePath = Application.persistentDataPath + "/charsettings.txt";

        if (useSaveFile)
        {
            if (System.IO.File.Exists(filePath))
            {
                ReadSaveString(System.IO.File.ReadAllText(filePath));
            }
            else
            {
                System.IO.File.WriteAllText(filePath, GetWriteSaveString());
            }
        }
	}
	
	// Update is called once per frame
	void Update () {
	    
	}

    public void OpenTweaker ()
    {
        if (useSaveFile)
        {
            if (System.IO.File.Exists(filePath))
            {
                ReadSaveString(System.IO.File.ReadAllText(filePath));
            }
        }

        // A time scale of 0 freezes physics and scaled time while the values are edited.
        Time.timeScale = 0;
        popupParent.SetActive(true);
        tweakerButton.SetActive(false);

        massInput.value = charBehavior.ownBody.mass + "";
        forceInput.value = charBehavior.forceValue + "";
        frictionInput.value = charBehavior.frictionFactor + "";
        maxYSpeedInput.value = charBehavior.maxYVelocity + "";
        lerpInput.value = charBehavior.lerpVal + "";
    }

    public void CloseTweaker ()
    {
        Time.timeScale = 1;

        // float.Parse throws on text that is not a number, and the remaining steps of this method
        // then do not run.
        charBehavior.ownBody.mass = float.Parse(massInput.value);
        charBehavior.forceValue = float.Parse(forceInput.value);
        charBehavior.frictionFactor = float.Parse(frictionInput.value);
        charBehavior.maxYVelocity = float.Parse(maxYSpeedInput.value);
        charBehavior.lerpVal = float.Parse(lerpInput.value);

        popupParent.SetActive(false);
        tweakerButton.SetActive(true);

        if (useSaveFile)
        {
            System.IO.File.WriteAllText(filePath, GetWriteSaveString());
        }
    }

    string GetWriteSaveString()
    {
        // The format is mass|force|friction|maxY|lerp in that order, for example 1|10|0.5|8|0.2,
        // which ReadSaveString splits back by position.
        return charBehavior.ownBody.mass + "" + "|" +
               charBehavior.forceValue + "" + "|" +
               charBehavior.frictionFactor + "" + "|" +
               charBehavior.maxYVelocity + "" + "|" +
               charBehavior.lerpVal + "";
    }

    void ReadSaveString (string val)
    {
        // Text with fewer than five fields makes the later index reads fail.
        string[] s = val.Split('|');

        charBehavior.ownBody.mass = float.Parse(s[0]);
        charBehavior.forceValue = float.Parse(s[1]);
        charBehavior.frictionFactor = float.Parse(s[2]);
        charBehavior.maxYVelocity = float.Parse(s[3]);
        charBehavior.lerpVal = float.Parse(s[4]);
    }
}
