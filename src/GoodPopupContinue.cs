/*
 * Timed continue popup. Awake creates a Clock, or OnSpawned creates one if it is missing. Each
 * pool spawn resets the clock to waitTime and calls ManualUnpause 0.8 seconds later. Update ticks
 * the clock every frame. As the clock's listener, the popup shows the remaining time, cuts it by
 * half a second on each tap, and closes itself on time-out.
 */
using Gamelogic;
using UnityEngine;

public class GoodPopupContinue : GoodPopupWindow, IClockListener{
    [SerializeField]
    private float waitTime;
    private Clock clock;
    [SerializeField]
    private UILabel gemsLabel;
	[SerializeField]
	private UILabel clockLabel;
	[SerializeField]
	private UILabel continuePriceLabel;

    #region lifecycle
    void Awake()
	{
        clock = new Clock();
        clock.AddClockListener(this);
	}
	
	// Use this for initialization
	void Start () {
	    
	}
	
	// Update is called once per frame
	void Update () {
	    clock.Update();
	}
    #endregion lifecycle

    #region Pool
    void OnSpawned()
    {
        Debug.Log("continue spawned");
        if (clock == null)
        {
            clock = new Clock();
            clock.AddClockListener(this);
        }
        clock.Reset(waitTime);

        Invoke("ManualUnpause", 0.8f);       
    }

    #endregion Pool

    public void ManualUnpause()
    {
        this.clock.Unpause();
    }

    #region IClockDelegate
    public void OnTappedTimer()
    {
        Debug.Log("OnTappedTimer");
        // Clamped at zero, so a tap with 0.3 seconds left resets the clock to 0 rather than -0.2.
        clock.Reset(Mathf.Max(clock.TimeInSeconds - 0.5f, 0.0f));
        clock.Unpause();
    }

    public void OnSecondsChanged(int seconds)
    {
        clockLabel.text = clock.TimeInSeconds.ToString();
    }

    public void OnTimeOut()
    {
        Debug.Log("OnTimeOut");
        ExitSelf();
    }
    #endregion IClockDelegate
}
