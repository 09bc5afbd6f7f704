/*
 * A timed popup that can also show an icon sprite by name.
 */
using UnityEngine;

public class GoodPopupNotification : GoodPopupTimed
{
    public UISprite icon;

    public string IconSpriteName { set { icon.spriteName = value; } }
}
