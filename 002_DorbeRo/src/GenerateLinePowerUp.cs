/*
 * Draws power-up types from the current level config at random, weighted by each entry's percent
 * and without replacement. Generate fills a pool where each power-up index appears percent times
 * and shuffles it. GetLine takes one entry per call and rebuilds the pool once it is empty.
 */
using System.Collections.Generic;
using TelreVex.MagicBakery;
using UnityEngine;

public static class GenerateLinePowerUp
{
    private static List<int> _indexGeneratedLine = new List<int>();

    private static LevelConfigMediator _currentConfig;

    public static void Generate()
    {
        _currentConfig = MatchManager.Instance.LevelConfigMediator;
        
        _indexGeneratedLine.Clear();
        for (int i = 0; i < _currentConfig.PowerUp.Count; i++)
        {
            for (int j = 0; j < _currentConfig.PowerUp[i].percent; j++)
            {
                _indexGeneratedLine.Add(i);
            }
        }

        _indexGeneratedLine.Shuffle();
    }

    public static string GetLine()
    {
        if (_indexGeneratedLine.Count <= 0)
        {
            Generate();
        }
        
        int i = Random.Range(0, _indexGeneratedLine.Count);
        int result = _indexGeneratedLine[i];
        // Remove deletes the first entry equal to that index, not necessarily the one at i, but
        // since those entries are equal the pool still shrinks by exactly one.
        _indexGeneratedLine.Remove(result);

        return _currentConfig.PowerUp[result].type;
    }
}
