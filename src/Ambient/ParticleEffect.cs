/*
 * Restarts every particle system under this object, itself included, from empty each time Play is
 * called.
 */
namespace ValviNia.Ambient
{
	using UnityEngine;

	public class ParticleEffect : MonoBehaviour
	{
		private ParticleSystem[] _particles;

		public void Play()
		{
			foreach (var particle in _particles)
			{
				particle.Clear();
				particle.Play();
			}
		}
		
		private void Awake()
		{
			_particles = GetComponentsInChildren<ParticleSystem>();
		}
	} 
}
