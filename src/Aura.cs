/*
 * Drives a color-cycling sprite glow that other code turns on with ActivateAura and off with
 * DeactivateAura. Update adds frame time to three timers. The color timer steps through colorArray
 * until the switch-off timer passes its limit. After that, the blink timer both steps the color
 * and toggles the sprite's visibility. The sprite starts hidden in Start, and ActivateAura resets
 * every timer and the switching-off flag, so each activation restarts the full sequence.
 */
using UnityEngine;

/// <summary>
/// After ActivateAura, steps through colorArray every colorSwitchTime seconds. After
/// timeBeforeSwitchOff it steps and blinks every blinkSwitchTime instead. With the defaults that
/// is about every 0.05 s for 3.5 s, then every 0.3 s.
/// </summary>
public class Aura : MonoBehaviour
{
    public float colorSwitchTime = 0.05f;
    public float timeBeforeSwitchOff = 3.5f;
    public float blinkSwitchTime = 0.3f;
    public SpriteRenderer ownSprite;
    public Color[] colorArray;
    /// <summary>
    /// Not reset by ActivateAura, which shows colorArray[currentColorIdx], so a new activation
    /// resumes from the last color. colorArray needs at least one color, since ActivateAura and
    /// both steps index it.
    /// </summary>
    int currentColorIdx = 0;
    float switchTimer = 0.0f;
    float switchOffTimer = 0.0f;
    float blinkTimer = 0.0f;
    bool isActivated = false;
    bool isSwitchingOff = false;

    // Use this for initialization
    void Start()
    {
        ownSprite.enabled = false;

    }

    // Update is called once per frame
    void Update()
    {
        if (isActivated)
        {
            if (!isSwitchingOff)
            {
                switchTimer += Time.deltaTime;
                if (switchTimer > colorSwitchTime)
                {
                    switchTimer = 0;
                    currentColorIdx++;
                    // Wraps to 0, so with three colors the index runs 0, 1, 2, 0.
                    if (currentColorIdx >= colorArray.Length)
                        currentColorIdx = 0;

                    ownSprite.color = colorArray[currentColorIdx];
                }
            }


            switchOffTimer += Time.deltaTime;
            // The comparison is strictly greater. Once set, isSwitchingOff stays true until the
            // next ActivateAura, so the fast color step above stops and only the slower blink step
            // runs.
            if (switchOffTimer > timeBeforeSwitchOff)
            {
                isSwitchingOff = true;
            }

            if (isSwitchingOff)
            {
                blinkTimer += Time.deltaTime;
                if (blinkTimer > blinkSwitchTime)
                {
                    currentColorIdx++;
                    if (currentColorIdx >= colorArray.Length)
                        currentColorIdx = 0;

                    ownSprite.color = colorArray[currentColorIdx];
                    // Toggling on every blink step shows the sprite on every other step; only
                    // DeactivateAura forces it off for good.
                    ownSprite.enabled = !ownSprite.enabled;

                    blinkTimer = 0;
                }
            }
        }
    }

    public void ActivateAura()
    {
        isActivated = true;

        switchTimer = 0.0f;
        blinkTimer = 0.0f;
        switchOffTimer = 0.0f;
        ownSprite.enabled = true;
        ownSprite.color = colorArray[currentColorIdx];
        isSwitchingOff = false;
    }

    public void DeactivateAura()
    {
        ownSprite.enabled = false;
        isActivated = false;
    }
}
