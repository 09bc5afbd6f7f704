/*
 * A scrolling background piece that checks each frame how far the main camera sits above it. Once
 * that gap reaches despawnPoint, it hands itself to its BackgroundDespawner. It can also fire
 * promo animation triggers, and Reset fires a "reset" trigger before the piece is pooled again.
 */
using UnityEngine;

public class Background : MonoBehaviour
{
    public BackgroundDespawner bd;
    public float parallaxMult;


    public float despawnPoint;
    public bool shouldDebug = false;

    public Animator promoAnimator;
    public string[] promoAnims;
    
    void Start()
    {

    }

    void Update()
    {
        float cameraDiffPos = Camera.main.transform.position.y - transform.position.y;

        // bd is set by BackgroundDespawner on spawn; a piece without one never despawns itself and
        // keeps being checked every frame.
        if (cameraDiffPos >= despawnPoint && bd != null)
        {
            bd.DespawnBG(this);
        }
    }

    /// <summary>
    /// Moves on y only, scaled by parallaxMult, sets x to 0 and keeps z. With playerMove 2 and
    /// parallaxMult 0.5 the piece drops by 1.
    /// </summary>
    public void MoveBackground(float playerMove)
    {
        transform.position = new Vector3(0, transform.position.y - playerMove * parallaxMult, transform.position.z);
    }

    public void ShowPromo(int val)
    {
        // A negative val picks a random index in [0, Length); a non-negative val is used directly
        // as the index, so it must be below promoAnims.Length.
        if (promoAnims.Length > 0)
        {
            if (val < 0)
            {
                int valToUse = UnityEngine.Random.Range(0, promoAnims.Length);
                promoAnimator.SetTrigger(promoAnims[valToUse]);
            }
            else
            {

                promoAnimator.SetTrigger(promoAnims[val]);
            }
        }
    }

    public void Reset()
    {
        if (promoAnimator != null)
            promoAnimator.SetTrigger("reset");
    }


}
