/*
 * Radial bomb view; SetActiveView toggles only its sprite renderer and sparks object.
 */
using Match2.Views;
using UnityEngine;

public class RadialBombView : BasePowerUpView
{
	[SerializeField] private GameObject _goFxSparks;
	
	public override void SetActiveView(bool value)
	{
		SpriteRenderer.enabled = value;
		_goFxSparks.SetActive(value);
	}
}
