/*
 * Serializable settings for one spin type: cooldown plus level-interval configs.
 */
namespace DorbeRo.Traveling.WheelOfFortune
{
	using System;
	using Utils.Maths;

	[Serializable]
	public class SpinSettingsConfig
	{
		public SpinType type;
		public int spinCooldown;
		public LevelIntervalConfig[] configsArray;
	}
}
