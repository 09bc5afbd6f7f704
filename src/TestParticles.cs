using UnityEngine;
using ParticlePlayground;
using PathologicalGames;

public class TestParticles : MonoBehaviour {

    public PlaygroundParticlesC particle;

    public PlaygroundC myPlayground;

    public PlaygroundParticlesC madeParticle;
    public SpawnPool fxPool;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        if (Input.GetKeyDown(KeyCode.I)) {
            Debug.Log("should emit");

            madeParticle = fxPool.Spawn("eop_coin_collected(blue_with_white)").GetComponent<PlaygroundParticlesC>();
            madeParticle.Emit(true);

            ParticleDeathTimer deathTimer = madeParticle.gameObject.GetComponent<ParticleDeathTimer>();
            // Gives the death timer the same pool that spawned this effect.
            deathTimer.fxPool = fxPool;
        }



        if (Input.GetKeyDown(KeyCode.O)) {
        }
	}

    public void OnDeath(PlaygroundEventParticle p) {
        Debug.Log("called death");
    }
}
