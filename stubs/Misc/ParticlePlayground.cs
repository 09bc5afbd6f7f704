// Stand-in for Particle Playground (particle package, plain stand-in): keeps whether a particle system emits.
using UnityEngine;

namespace ParticlePlayground
{
	public class PlaygroundParticlesC : MonoBehaviour
	{
		public bool emit;

		public void Emit(bool setEmission)
		{
			emit = setEmission;
		}
	}

	public class PlaygroundC : MonoBehaviour
	{
		public static void Emit(PlaygroundParticlesC playgroundParticles, bool setEmission)
		{
			playgroundParticles.Emit(setEmission);
		}
	}

	public class PlaygroundEventParticle
	{
	}
}
