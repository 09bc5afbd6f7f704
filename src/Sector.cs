/*
 * Tracks the coins and bubbles still present in one sector and destroys the sector's object once
 * both lists are empty after a removal.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class Sector : MonoBehaviour
{

    public List<Coin> sectorCoins;
    public List<Bubble> sectorBubbles;

    public List<string> bubbleKinds;
    public List<Vector3> bubblePositions;

    public List<string> coinKinds;
    public List<Vector3> coinPositions;

    public GameObject highestElement;
    public GameObject lowestElement;

    public List<GameObject> powerupLocations;

    public List<Bubble> tutorialBubbles;

    void Start()
    {
    }

    void FixedUpdate()
    {
        
    }

    public void RemoveBubble(Bubble b)
    {
        if (sectorBubbles.Contains(b))
        {
            sectorBubbles.Remove(b);
        }
        // The check runs even when the item was not in the list, so removing any item from an
        // already empty sector destroys it.
        CheckForDespawn();
    }

    public void RemoveCoin(Coin c)
    {
        if (sectorCoins.Contains(c))
        {
            sectorCoins.Remove(c);
        }
        CheckForDespawn();
    }

    void CheckForDespawn()
    {
        if (sectorCoins.Count == 0 && sectorBubbles.Count == 0)
        {
            Destroy(gameObject);
        }
    }
}
