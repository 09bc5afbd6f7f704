/*
 * Base popup window that holds the labels, buttons and enter/exit tweens set in the Inspector and
 * lets callers set the title and body text. It relays animation-complete calls to subscribers
 * through two events and one UnityAction. Button presses and the player-data lookup go through
 * scene-wide objects rather than stored references.
 */
using Elnovex;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
public class GoodPopupWindow : MonoBehaviour {

    #region Event Registration
    public delegate void AnimEnterComplete();
    public delegate void AnimExitComplete();
    public event AnimExitComplete OnAnimExitComplete;
    public event AnimEnterComplete OnAnimEnterComplete;
    #endregion

    #region Variable Declaration
    [SerializeField]
    protected UILabel bodyLabel;
    [SerializeField]
    protected UILabel titleLabel;
    [SerializeField]
    protected List<UIButton> buttons;
    [SerializeField]
    protected DG.Tweening.DOTweenAnimation animEnter;
    [SerializeField]
    protected DG.Tweening.DOTweenAnimation animExit;

    public UnityAction OnExitAnimation;
    [SerializeField]
    protected bool hideOnButtonPressed = true;

    [SerializeField]
    public PlayerDataAdapter playerdata;

    public bool HideOnButtonPressed
    {
        get { return hideOnButtonPressed; }
    }
    #endregion

    #region Properties
    public string BodyText
    {
        set
        {
            // Popups without a body label ignore the text.
            if (bodyLabel == null) return;
            bodyLabel.text = value;
        }
    }

    public string TitleText
    {
        set
        {
            if (titleLabel == null) return;
            titleLabel.text = value;
        }
    }
    #endregion
    public void OnEnable() {}
    public void OnDisable(){}

    public void ExitSelf()
    {
        // Reports button index 0 to the popup manager's ButtonPressed.
        GoodPopupManager.instance.ButtonPressed(0);
    }

    public List<UIButton> Buttons
    {
        get
        {
            // An unassigned or empty list is filled once from the active UIButtons on this object
            // and its children, then kept for later calls.
            if (buttons == null || buttons.Count == 0)
            {
                buttons = transform.GetComponentsInChildren<UIButton>().ToList();
                Debug.Log("Button :"+buttons.Count);
            }

            return buttons;
        }
    }

    public void OnExitAnimationComplete()
    {
        Debug.Log("OneExitAnimationComplete");
        if (OnExitAnimation != null) OnExitAnimation();
    }

    public void OnCompleteEnter()
    {
        if (OnAnimEnterComplete != null) OnAnimEnterComplete();
    }

    public void OnCompleteExit()
    {
        if (OnAnimExitComplete != null) OnAnimExitComplete();
    }

    public void GetPlayerData()
    {
        // Overwrites any Inspector-assigned adapter with the first one found in the scene, or with
        // null if none is active.
        playerdata = FindObjectOfType<PlayerDataAdapter>();

    }

}
