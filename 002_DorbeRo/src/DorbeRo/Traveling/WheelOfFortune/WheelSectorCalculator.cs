/*
 * Treats probabilities as percentages: a roll from 1 to 100 picks the first index whose running
 * sum reaches it. For example, 20, 30, 50 with a roll of 45 gives index 1. If the sums fall short,
 * the first largest entry wins.
 */
using UnityEngine;

namespace DorbeRo.Traveling.WheelOfFortune
{
	public static class WheelSectorCalculator
	{
		public static int GetWinnerIndex(float[] probabilities)
		{
			var random = UnityEngine.Random.Range(1, 101);

			var totalPercent = 0f;

			var maxProbabilityIndex = 0;
			var maxProbability = 0f;

			for (var i = 0; i < probabilities.Length; i++)
			{
				var probability = probabilities[i];

				if (probability > maxProbability)
				{
					maxProbability = probability;
					maxProbabilityIndex = i;
				}

				totalPercent += probability;
				
				if (random > totalPercent)
					continue;
				
				return i;
			}

			return maxProbabilityIndex;
		}
	}
}
