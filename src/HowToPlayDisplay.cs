/*
 * Holds references to the tutorial page's sprite, instruction label and next/previous buttons.
 */
using UnityEngine;

public class HowToPlayDisplay : MonoBehaviour
{
    public UISprite tutorialSprite;

    public UILabel tutorialInstruction;

    public UIButton next;

    public UIButton previous;
}
