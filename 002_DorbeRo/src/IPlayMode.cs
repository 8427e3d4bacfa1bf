/*
 * Play mode contract: its PlayMode type, level completion, quitting and reward data.
 */
using DorbeRo.Match2;

public interface IPlayMode
{
    PlayMode GetPlayModeType { get; }

    void CompleteLevel();
    void Quit();
    RewardGroup GetRewardData();
}
