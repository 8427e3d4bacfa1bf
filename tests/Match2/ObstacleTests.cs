using System.Collections.Generic;
using System.Linq;
using Match2;
using Match2.Data;
using NUnit.Framework;
using UnityEngine;

namespace Tests.Match2Board
{
/// <summary>Obstacles from the level files, hit by the matches and power-ups next to them as their systems say.</summary>
public class ObstacleTests : BoardLevel
{
    private static LevelGoalInfo Goal(ElementTypes type) => Match2Events.LevelGoal.First(g => g.Type == type);

    [Test]
    public void APairNextToACageBreaksItAndFreesWhatItHolds()
    {
        StartLevel(3);
        // The blue pair right of the one-hit cage at (1, 1), which holds a red cell.
        Tap(2, 1, () => At(1, 1).elementType.Value == ElementTypes.Cell);
        Assert.AreEqual(ElementColors.Red, At(1, 1).color.Value);
        Assert.AreEqual(0, Goal(ElementTypes.Cage).CountGoal);
    }

    [Test]
    public void OnlyAMatchOfItsColourBreaksAColouredCrate()
    {
        StartLevel(3);
        // The red crate at (7, 1): a blue pair right of it, then a red trio left of it.
        Tap(8, 1);
        Assert.AreEqual(0, At(7, 1).gradation.RemainingCount);
        Tap(6, 2, () => At(7, 1).elementType.Value != ElementTypes.ColoredCrate);
        Assert.AreEqual(ElementTypes.Cell, At(7, 1).elementType.Value);
    }

    [Test]
    public void AMatchNextToAGeneratorCountsAGoalAndLeavesIt()
    {
        StartLevel(3);
        // The green pair left of the generator at (4, 6).
        Tap(3, 6, () => Goal(ElementTypes.Generator).CountGoal == 4);
        Assert.AreEqual(4, Goal(ElementTypes.Generator).CountGoal);
        Assert.AreEqual(ElementTypes.Generator, At(4, 6).elementType.Value);
    }

    [Test]
    public void AHitOpensASuitcaseAndAMatchElsewhereClosesIt()
    {
        StartLevel(3);
        // The suitcase at (1, 7) and the yellow pair right of it (no random cell below the level's rows joins it); then the blue pair at (8, 1), far from it.
        Tap(2, 7, () => At(1, 7).gradation.RemainingCount == 0);
        Assert.AreEqual(0, At(1, 7).gradation.RemainingCount);
        Tap(8, 1, () => At(1, 7).gradation.RemainingCount == 1);
        Assert.AreEqual(1, At(1, 7).gradation.RemainingCount);
    }

    [Test]
    public void AMatchNextToABoxOfSweetsTakesTheLampOfItsColour()
    {
        var exceptions = new List<string>();
        Application.LogCallback log = (text, stack, type) => { if (type == LogType.Exception) exceptions.Add(text); };
        Application.logMessageReceived += log;
        StartLevel(4);
        Application.logMessageReceived -= log;
        // The box's three helper cells are no box of their own: the level starts with nothing thrown.
        CollectionAssert.IsEmpty(exceptions);
        // The 2x2 box at (1, 1) holds a lamp of each of the level's four colours; a red group touches its right side.
        Tap(3, 1, () => At(1, 1).gradation.RemainingCount == 3);
        CollectionAssert.AreEquivalent(new[] { ElementColors.Blue, ElementColors.Green, ElementColors.Yellow }, At(1, 1).boxOfSweets.ContainColors);
        Assert.AreEqual(3, Goal(ElementTypes.BoxOfSweets).CountGoal);
    }

    [Test]
    public void AMatchOfItsColourTakesALampFromASameColourBox()
    {
        StartLevel(3);
        // The yellow box of four lamps at (6, 4) and the yellow pair under it.
        Tap(6, 6, () => At(6, 4).gradation.RemainingCount == 3);
        Assert.AreEqual(3, At(6, 4).gradation.RemainingCount);
    }

    [Test]
    public void ChocolateLeftWholeByAMoveSpreads()
    {
        StartLevel(4);
        // A yellow pair right of the chocolate at (6, 6): a plain match does not hit chocolate.
        Tap(7, 6, () => Goal(ElementTypes.Chocolate).CountGoal == 2);
        Assert.AreEqual(ElementTypes.Chocolate, At(6, 6).elementType.Value);
        Assert.AreEqual(2, Contexts.sharedInstance.game.GetGroup(GameMatcher.ElementType).GetEntities().Count(e => e.elementType.Value == ElementTypes.Chocolate));
        Assert.AreEqual(2, Goal(ElementTypes.Chocolate).CountGoal);
    }

    [Test]
    public void APowerUpBreaksChocolate()
    {
        StartLevel(4);
        // The vertical rocket at (6, 3) clears its column down to the board's last row (11), the chocolate at (6, 6) with it.
        var cleared = PowerUpTests.Cleared(() => Tap(6, 3, () => Goal(ElementTypes.Chocolate).CountGoal == 0 && BoardWaits.Settled()));
        CollectionAssert.IsSubsetOf(Enumerable.Range(0, Config.Rows).Select(y => (6, y)), cleared);
        Assert.AreEqual(ElementTypes.Cell, At(6, 6).elementType.Value);
        Assert.AreEqual(0, Goal(ElementTypes.Chocolate).CountGoal);
    }

    [Test]
    public void ABubblePopsWhenWhatItCoversIsMatched()
    {
        StartLevel(5);
        // The bubble at (1, 1) covers a yellow cell that pairs with the one right of it.
        Tap(2, 1, () => Goal(ElementTypes.Bubble).CountGoal == 2);
        Assert.AreEqual(0, Contexts.sharedInstance.game.GetGroup(GameMatcher.Bubble).count);
        Assert.AreEqual(2, Goal(ElementTypes.Bubble).CountGoal);
    }

    [Test]
    public void ClayFallsWithTheBoardAndTakesTheHitsNextToIt()
    {
        StartLevel(5);
        // The blue pair under and right of the clay at (1, 5): the clay takes a hit and falls into the cell left free.
        Tap(2, 6, () => At(1, 6).elementType.Value == ElementTypes.Clay);
        Assert.AreEqual(0, At(1, 6).gradation.RemainingCount);
        Assert.AreNotEqual(ElementTypes.Clay, At(1, 5).elementType.Value);
    }

    [Test]
    public void MatchesOfADetonatorsColourSetItOffAndItBreaksTheWallsOfItsIndex()
    {
        StartLevel(5);
        // The red detonator at (5, 1) waits for two red cubes; the wall at (4, 7) shares its index and holds a green cell.
        Tap(7, 4, () => At(4, 7).elementType.Value == ElementTypes.Cell);
        Assert.AreEqual(ElementColors.Green, At(4, 7).color.Value);
        Assert.AreEqual(ElementColors.Blue, At(5, 1).color.Value);
        Assert.AreEqual(0, Contexts.sharedInstance.game.GetGroup(GameMatcher.Wall).count);
    }

    [Test]
    public void AUfoClimbsAfterAMoveAndIsCollectedAtAnEndPoint()
    {
        StartLevel(4);
        // The UFO at (2, 7) sits under the level's end point (2, 6); the red group at (3, 1) is a move elsewhere.
        Tap(3, 1, () => Contexts.sharedInstance.game.GetGroup(GameMatcher.Ufo).count == 0);
        Assert.AreEqual(0, Goal(ElementTypes.Ufo).CountGoal);
        Assert.AreEqual(0, Contexts.sharedInstance.game.GetGroup(GameMatcher.Ufo).count);
    }

    [Test]
    public void ABrokenFireworkFiresItsRocketsAtTheGoals()
    {
        StartLevel(4);
        // The one-hit firework at (1, 5) and the green trio left of it. Its three rockets fly at the goals and blockers
        // left: the box of sweets (four hits) and at most two chocolates, so at least one takes a lamp from the box.
        Tap(0, 6, () => Goal(ElementTypes.BoxOfSweets).CountGoal < 4);
        Assert.AreNotEqual(ElementTypes.Fireworks, At(1, 5).elementType.Value);
        Assert.Less(Goal(ElementTypes.BoxOfSweets).CountGoal, 4);
    }

    [Test]
    public void AMatchNextToABubbleGeneratorPutsABubbleOnTheBoard()
    {
        StartLevel(5);
        // The yellow pair right of the generator at (6, 6); the level starts with one bubble.
        var bubbles = Contexts.sharedInstance.game.GetGroup(GameMatcher.Bubble);
        Tap(7, 6, () => bubbles.count == 2);
        Assert.AreEqual(2, bubbles.count);
        Assert.AreEqual(ElementTypes.GeneratorBubble, At(6, 6).elementType.Value);
    }

    [Test]
    public void AColouredEggHitByAMatchOfItsColourTurnsIntoABall()
    {
        StartLevel(5);
        // The blue egg at (5, 8) and the blue pair right of it.
        Tap(6, 8, () => At(5, 8).elementType.Value == ElementTypes.Ball);
        Assert.AreEqual(ElementTypes.Ball, At(5, 8).elementType.Value);
    }

    [Test]
    public void ABigCakeTakesAHitForEachOfItsCellsAMatchTouches()
    {
        StartLevel(5);
        // The 2x2 cake of nine pieces at (5, 3) and the yellow pair under both its bottom cells.
        Tap(5, 5, () => Goal(ElementTypes.BigGoal).CountGoal == 7);
        Assert.AreEqual(7, At(5, 3).gradation.RemainingCount);
        Assert.AreEqual(7, Goal(ElementTypes.BigGoal).CountGoal);
    }

    [Test]
    public void BrokenClaySendsTheCherryItHoldsToTheGoal()
    {
        StartLevel(3);
        // The one-hit clay at (8, 8) holds a cherry, the level's goal; a blue pair touches it.
        Tap(7, 8, () => Goal(ElementTypes.ClayAim).CountGoal == 0);
        Assert.AreEqual(0, Goal(ElementTypes.ClayAim).CountGoal);
        Assert.AreNotEqual(ElementTypes.Clay, At(8, 8).elementType.Value);
    }

    /// <summary>Each through its own match and finalization systems: a ball, a coloured ball, a clock and an empty clay tile.</summary>
    [TestCase(3, 0, 4, ElementTypes.Ball)]
    [TestCase(3, 5, 7, ElementTypes.ColoredBall)]
    [TestCase(5, 1, 3, ElementTypes.Clock)]
    [TestCase(5, 0, 7, ElementTypes.ClayEmpty)]
    public void AOneHitObstacleBreaksAtTheFirstMatchNextToIt(int level, int column, int row, ElementTypes type)
    {
        StartLevel(level);
        var obstacles = Contexts.sharedInstance.game.GetGroup(GameMatcher.ElementType);
        System.Func<int> left = () => obstacles.GetEntities().Count(e => e.elementType.Value == type);
        Assert.AreEqual(1, left());
        Tap(column, row, () => left() == 0);
        Assert.AreEqual(0, left());
    }

    [Test]
    public void AMatchNextToExtraMovesAddsThem()
    {
        StartLevel(5);
        // The five extra moves at (0, 3) and the green pair above them: a move spent, five won; a star for each
        // cell of the pair and the extra moves' three, once.
        var stars = Match2Events.CountStars;
        Tap(0, 2, () => Match2Events.CountMove == 29);
        Assert.AreEqual(29, Match2Events.CountMove);
        Assert.AreEqual(5, Match2Events.CountStars - stars);
    }

    [Test]
    public void APieceAtATeleportsEntryComesOutAtItsExitWhenTheExitFrees()
    {
        StartLevel(10);
        // The entry at (4, 3) holds a piece; under it a closed cell, then the exit at (4, 5). The green pair at (3, 7) frees a cell under the exit.
        var piece = At(4, 3);
        Tap(3, 7, () => piece.hasItemPosition && piece.itemPosition.Value == new Vector2Int(4, 5));
        Assert.AreEqual(new Vector2Int(4, 5), piece.itemPosition.Value);
    }

    [Test]
    public void ADropElementFallsToItsEndPointAndCountsItsGoal()
    {
        StartLevel(10);
        // The drop element at (1, 6) sits over the end point (1, 7), which pairs with the yellow cell at (0, 7).
        Tap(0, 7, () => Goal(ElementTypes.DropElement).CountGoal == 0);
        Assert.AreEqual(0, Goal(ElementTypes.DropElement).CountGoal);
        Assert.AreEqual(0, Contexts.sharedInstance.game.GetGroup(GameMatcher.DropDown).count);
    }

    [Test]
    public void ABigDropElementFallsToItsEndPointAndCountsItsGoal()
    {
        StartLevel(11);
        // The 2x2 drop element at (3, 5) sits over the blue pair at (3, 7), its end point; the level's drop goal counts it.
        var goal = Match2Events.LevelGoal[0];
        Tap(3, 7, () => goal.CountGoal == 0);
        Assert.AreEqual(0, goal.CountGoal);
        Assert.AreEqual(0, Contexts.sharedInstance.game.GetGroup(GameMatcher.DropDown).count);
    }
}
}
