/*
 * Loading popup that starts its sprite animation on Start, if an animation is assigned.
 */
using UnityEngine;

public class GoodPopupLoading : GoodPopupWindow {

    [SerializeField]
    private UI2DSpriteAnimation anim;

    void Start()
    {
        if (anim != null)
        {
            anim.Play();
        }
    }
}
