/*
 * Empty subclass of BaseUILayers that adds nothing to what it inherits.
 */
using Base.UI.Components;
using UnityEngine;

namespace DorbeRo.Components
{
	public class TravelingBlastUILayers : BaseUILayers
	{
	}
}
