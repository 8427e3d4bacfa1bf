/*
 * Particle effect view that plays its particle list and a separate head system on demand and sets
 * their sorting layer together, reporting the head's layer.
 */
using Match2.Services;
using UnityEngine;

namespace Match2.Views
{
	public class ParticleItemView : MonoBehaviour, IParticleView
	{
		[SerializeField] private ParticleSystem[] _particleSystem;
		[SerializeField] private ParticleSystem   _headParticleSystem;
		[SerializeField] private TypeParticle     _typeParticle;

		public TypeParticle GetTypeParticle
		{
			get
			{
				return _typeParticle;
			}
		}

		/// <summary>
		/// Plays only the array; the head system starts through PlayHead.
		/// </summary>
		public void Play()
		{
			foreach (ParticleSystem particle in _particleSystem)
			{
				particle.Play();
			}
		}

		public ParticleSystem HeadParticleSystem
		{
			get
			{
				return _headParticleSystem;
			}
		}

		public virtual string Layer
		{
			get
			{
				return _headParticleSystem.GetComponent<ParticleSystemRenderer>().sortingLayerName;
			}
			set
			{
				_headParticleSystem.GetComponent<ParticleSystemRenderer>().sortingLayerName = value;

				SetParticlesLayer(value);
			}
		}

		/// <summary>
		/// Virtual so subclasses can extend which renderers follow the layer; the head is already
		/// set by the caller.
		/// </summary>
		protected virtual void SetParticlesLayer(string layer)
		{
			for (var i = 0; i < _particleSystem.Length; i++)
			{
				_particleSystem[i].GetComponent<ParticleSystemRenderer>().sortingLayerName = layer;
			}
		}

		public void PlayHead()
		{
			_headParticleSystem.Play();
		}
	}
}
