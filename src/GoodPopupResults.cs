/*
 * A results window whose score, coin and new-high-score labels are set in the inspector; it adds
 * no logic of its own beyond the inherited window.
 */
using UnityEngine;

public class GoodPopupResults : GoodPopupWindow
{
    [SerializeField]
    public UILabel score;

    [SerializeField]
    private UILabel coins;

    [SerializeField]
    public UILabel newHighScore;

    [SerializeField]
    private bool isEnd;

    void Start()
    {
    }
    
    // Update is called once per frame
	void Update ()
    {
	    
	}

    void OnEnable ()
    {
    }
}
