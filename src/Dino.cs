/*
 * Triggers a dino's appearance by enabling its appear manager and playing a particle effect.
 */
using DG.Tweening;
using UnityEngine;

public class Dino : MonoBehaviour
{
	[SerializeField]
	private DinoTypeSO _dinoType;
	[SerializeField]
	private AppearManager _appearManager;
	[SerializeField]
	private ParticleSystem _appearParticle;

	public void Appear() 
	{
		_appearManager.Enable(0f);
		_appearParticle.Play();
	}
}
