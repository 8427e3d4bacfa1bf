/*
 * Lookup table from lowercase prefab keys to resource paths, filled once in the constructor.
 * Because it is a Dictionary<string,string>, callers read paths with the indexer or TryGetValue,
 * and the indexer throws KeyNotFoundException for an unknown key. Every key is the last path
 * segment in lowercase, for example "bubble" for ".../Bubble/Bubble". Most paths sit under
 * Match2/Elements, grouped into blocker, cell, drop-down, ability and additional-move folders,
 * with power-ups under Match2/PowerUps and the config under Match2Config.
 */
using System.Collections.Generic;

namespace Match2 {
public class PrefabPathLibrary : Dictionary<string, string>
{
    /// <summary>
    /// The 18 passed to the base constructor is only the initial capacity; the table holds more
    /// entries than that, and the dictionary grows to fit them.
    /// </summary>
    public PrefabPathLibrary() : base(18) {
        // Indexer assignment adds a key or replaces an existing one, so a repeated key keeps its
        // last path instead of throwing as Add would.
        this["bubble"] = "Match2/Elements/Blockers/Bubble/Bubble";
        this["staticblocker"] = "Match2/Elements/Blockers/StaticBlocker/StaticBlocker";
        this["clay"] = "Match2/Elements/Blockers/Clay/Clay";
        this["clayaim"] = "Match2/Elements/Blockers/Clay/ClayAim";
        this["clayempty"] = "Match2/Elements/Blockers/Clay/ClayEmpty";
        this["biggoal"] = "Match2/Elements/Blockers/BigGoal/BigGoal";
        // Only the suffixes _0 through _4 exist, so a key built from any other stage number is
        // missing from the table.
        this["staticblockerdestroy_0"] = "Match2/Elements/Blockers/StaticBlocker/StaticBlockerDestroy_0";
        this["staticblockerdestroy_1"] = "Match2/Elements/Blockers/StaticBlocker/StaticBlockerDestroy_1";
        this["staticblockerdestroy_2"] = "Match2/Elements/Blockers/StaticBlocker/StaticBlockerDestroy_2";
        this["staticblockerdestroy_3"] = "Match2/Elements/Blockers/StaticBlocker/StaticBlockerDestroy_3";
        this["staticblockerdestroy_4"] = "Match2/Elements/Blockers/StaticBlocker/StaticBlockerDestroy_4";
        this["coloredball"] = "Match2/Elements/Blockers/ColoredBall/ColoredBall";
        this["ball"] = "Match2/Elements/Blockers/Ball/Ball";
        this["cell"] = "Match2/Elements/Cell/Cell";
        this["powerupborneffect"] = "Match2/Elements/Cell/PowerUpBornEffect";
        this["cubedestroy"] = "Match2/Elements/Cell/CubeDestroy";
        this["bigdropelement"] = "Match2/Elements/DropDown/BigDropElement";
        this["dropelement"] = "Match2/Elements/DropDown/DropElement";
        this["colorcompass"] = "Match2/PowerUps/ColorCompass";
        this["linepowerup"] = "Match2/PowerUps/LinePowerUp";
        this["linetobombdestroy"] = "Match2/PowerUps/LineToBombDestroy";
        this["radialbomb"] = "Match2/PowerUps/RadialBomb";
        // This path lies outside the Match2 folder, under Match2Config.
        this["match2config"] = "Match2Config/Match2Config";
        this["coloredball2"] = "Match2/Elements/Blockers/ColoredBalloons/ColoredBall2";
        this["cage"] = "Match2/Elements/Blockers/Cage/Cage";
        this["boxofsweets"] = "Match2/Elements/Blockers/BoxOfSweets/BoxOfSweets";
        this["ufo"] = "Match2/Elements/Blockers/UFO/UFO";
        this["suitcase"] = "Match2/Elements/Blockers/Suitcase/Suitcase";
        this["chocolate"] = "Match2/Elements/Blockers/Chocolate/Chocolate";
        this["rocketmakerabilitydestroyfx"] = "Match2/Elements/Abilities/RocketMakerAbilityDestroyFX";
        this["abilitytapeffect"] = "Match2/Elements/Abilities/AbilityTapEffect";
        this["targetcomplateeffect"] = "Match2/Elements/Abilities/TargetComplateEffect";
        this["levelabilitychargefx"] = "Match2/Elements/Abilities/LevelAbilityChargeFX";
        this["clock"] = "Match2/Elements/Blockers/Clock/Clock";
        this["supercell"] = "Match2/Elements/SuperCell/SuperCell";
        this["generator"] = "Match2/Elements/Blockers/Generator/Generator";
        this["generatoraim"] = "Match2/Elements/Blockers/Generator/GeneratorAim";
        this["teleport"] = "Match2/Elements/Blockers/Teleport/Teleport";
        this["sameboxofsweets"] = "Match2/Elements/Blockers/SameBoxOfSweets/SameBoxOfSweets";
        this["coloredcrate"] = "Match2/Elements/Blockers/ColoredCrate/ColoredCrate";
        this["fireworks"] = "Match2/Elements/Blockers/Fireworks/Fireworks";
        this["fireworksrocket"] = "Match2/Elements/Blockers/Fireworks/FireworksRocket";
        this["generatorbubble"] = "Match2/Elements/Blockers/GeneratorBubble/GeneratorBubble";
        this["detonator"] = "Match2/Elements/Blockers/Detonator/Detonator";
        this["wall"] = "Match2/Elements/Blockers/Wall/Wall";
        this["walldestroy"] = "Match2/Elements/Blockers/Wall/WallDestroy";
        this["fireworksrocket"] = "Match2/Elements/Blockers/Fireworks/FireworksRocket";
        this["additionalmoves"] = "Match2/Elements/AdditionalMoves/AdditionalMoves";
        this["additionalmovesflyfx"] = "Match2/Elements/AdditionalMoves/AdditionalMovesFlyFX";
        this["biggoalсroissantdestroy"] = "Match2/Elements/Blockers/BigGoal/BigGoalСroissantDestroy";
    }
}
}
