/*
 * Drives a mystery box window through two Animators. The box animator gets trigger-based init and
 * open steps. The reward animator is hidden at init and shown, together with the continue button,
 * when the reward plays. GoodPopupManager.MysteryBoxPlayAnim can call these methods by name after
 * a delay.
 */
using UnityEngine;

public class GoodPopupMysteryBox : GoodPopupWindow
{
    #region variables
    [SerializeField]
    private Animator boxAnimator;
    [SerializeField]
    private Animator rewardAnimator;
    [SerializeField]
    private Sprite[] rewardSprite;
    [SerializeField]
    private UIButton continueButton;
    #endregion
    void Start()
    {

    }
    
    public void PlayOpenAnim()
    {
        this.boxAnimator.SetTrigger("playOpenAnim");
    }

    public void InitiateMysBoxAnim()
    {
        this.boxAnimator.SetTrigger("playInitAnim");
        this.rewardAnimator.gameObject.SetActive(false);
    }

    public void PlayRewardAnim()
    {
        this.continueButton.gameObject.SetActive(true);
        // The reward object is activated before its trigger is set, so the trigger reaches an
        // active Animator.
        this.rewardAnimator.gameObject.SetActive(true);
        this.rewardAnimator.SetTrigger("playRewardAnim");
    }

    public void RestartAnim()
    {
        // Plays each state from normalized time 0 on layer 0, the init state last, to put the
        // animator back at its start.
        this.boxAnimator.Play("playOpenAnim", 0, 0.0f);
        this.boxAnimator.Stop();
        this.boxAnimator.Play("playInitAnim", 0, 0.0f);
        this.boxAnimator.Stop();
    }

    public void OkayButtonPressed()
    {

    }
}
