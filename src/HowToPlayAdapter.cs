/*
 * Sends the player from the how-to-play screen back to area selection.
 */
using UnityEngine;

public class HowToPlayAdapter : MonoBehaviour
{
    public void ReturnToAreaSelect()
    {
        WindowAdapter.Instance.LoadAreaSelect();
    }
}
