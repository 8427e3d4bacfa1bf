using System;
using UnityEngine;

namespace Base.Utilities
{
	/// <summary>
	/// A material and the two shaders CameraGrayscalePostEffect switches it between; Normal is recorded in its Awake.
	/// </summary>
	[Serializable]
	public class ShaderSwitchData
	{
		public Material Material;
		public Shader Grayscale;
		public Shader Normal;
	}
}
