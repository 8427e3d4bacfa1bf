/*
 * Holds sprites assigned in the inspector for a power-up view: one for each colour-wheel variant,
 * plus Super_Color and a Test object. It adds no behaviour beyond BasePowerUpView.
 */
using UnityEngine;
using Match2.Data;
using Match2.Utilities;
using Match2.Views;
using Match2.Tasks;

public class ColorItemView : BasePowerUpView
{
	[SerializeField]
	public Sprite Color_Wheel_Blue;
	[SerializeField]
	public Sprite Color_Wheel_Green;
	[SerializeField]
	public Sprite Color_Wheel_Orange;
	[SerializeField]
	public Sprite Color_Wheel_Purple;
	[SerializeField]
	public Sprite Color_Wheel_Red;
	[SerializeField]
	public Sprite Color_Wheel_Yellow;
	[SerializeField]
	public Sprite Super_Color;
	[SerializeField]
	public GameObject Test;
	
}
