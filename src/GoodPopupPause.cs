/*
 * A pause window that can stop game time when spawned. When resumed, it shows a three-second
 * countdown and then reports button 1 to the manager; the exit button reports button 0. The
 * countdown runs on real time, because Time.timeScale may be 0 while it counts.
 */
using UnityEngine;
using System.Collections;
using Gamelogic;

public class GoodPopupPause : GoodPopupWindow, Gamelogic.IClockListener
{
	[SerializeField]
	public GameObject display;
    [SerializeField]
    public UILabel countdown;
    [SerializeField]
    private bool pauseOnShow;
    
    private Clock clock;    

    void Awake()
    {
        clock = new Clock();
        clock.AddClockListener(this);
    }

    void OnEnable()
    {
    }

    void OnDisable()
    {       
    }

	/// <summary>
	/// PoolManager sends OnSpawned when it hands out this instance, so each show starts from the
	/// pause display with the countdown hidden.
	/// </summary>
	void OnSpawned()
	{
		NGUITools.SetActive(display, true);
		NGUITools.SetActive(countdown.gameObject, false);

        if (pauseOnShow)
            Time.timeScale = 0.0f;
	}

    public void OnClicked()
    {
        StartCoroutine(CoTimer());
    }

	//called when the player presses the exit button during pause mode
	public void OnClickedExit()
	{
		Elnovex.GoodPopupManager.instance.ButtonPressed(0);
	}

    IEnumerator CoTimer ()
    {
        Debug.Log("Here");
        yield return null;

        NGUITools.SetActive(display, false);
        NGUITools.SetActive(countdown.gameObject, true);

        // Counts down 3 seconds of realtimeSinceStartup, showing the whole seconds left plus one:
        // with 2.4 s left it shows 3, and with 0.2 s left it shows 1.
        float pauseEndTime = Time.realtimeSinceStartup + 3;
        while (Time.realtimeSinceStartup < pauseEndTime)
        {
            countdown.text = ((int)(pauseEndTime - Time.realtimeSinceStartup) + 1).ToString();
            yield return null;
        }

        NGUITools.SetActive(countdown.gameObject, false);
        OnTimeOut();
    }

    void Update()
    {
        clock.Update();
    }

    public void OnSecondsChanged(int seconds)
    {
        countdown.text = clock.TimeInSeconds.ToString();
    }

    public void OnTimeOut()
    {
        Elnovex.GoodPopupManager.instance.ButtonPressed(1);
    }
}
