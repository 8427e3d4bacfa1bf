using System.Collections.Generic;
using System.Linq;
using Match2;
using Match2.Data;
using Match2.Services;
using Match2.Views;
using NUnit.Framework;

namespace Tests.Match2Board
{
/// <summary>Power-ups on the board: made from a group as big as MatchConfig says, fired by a tap, merged when they touch.</summary>
public class PowerUpTests : BoardLevel
{
    private static readonly List<(int x, int y)> Board = (from x in Enumerable.Range(0, Config.Columns) from y in Enumerable.Range(0, Config.Rows) select (x, y)).ToList();

    /// <summary>Runs the action; names the cells whose elements left the board meanwhile (lost their board position; their entity may come back from its pool as a new one).</summary>
    internal static List<(int x, int y)> Cleared(System.Action action)
    {
        var cleared = new List<(int x, int y)>();
        var watched = Board.Select(c => (entity: At(c.x, c.y), changed: (Entitas.EntityComponentChanged)((e, index, component) =>
        {
            if (index == GameComponentsLookup.ItemPosition && !cleared.Contains(c)) cleared.Add(c);
        }))).ToList();
        foreach (var w in watched) w.entity.OnComponentRemoved += w.changed;
        action();
        foreach (var w in watched) w.entity.OnComponentRemoved -= w.changed;
        return cleared;
    }

    private static List<(int x, int y)> Blue() => Board.Where(c => At(c.x, c.y).hasColor && At(c.x, c.y).color.Value == ElementColors.Blue).ToList();

    private static bool Settled() => Board.All(c => At(c.x, c.y) != null) && !Contexts.sharedInstance.game.GetGroup(GameMatcher.PowerUp).GetEntities().Any(e => e.powerUp.IsActive);

    /// <summary>A tap on the power-up at (x, y) removes every element on the cells <paramref name="hit"/> names and no other, for one move.</summary>
    private void TapClears(int x, int y, System.Func<(int x, int y), bool> hit)
    {
        var moves = Match2Events.CountMove;
        CollectionAssert.AreEquivalent(Board.Where(hit), Cleared(() => Tap(x, y, Settled)));
        Assert.AreEqual(moves - 1, Match2Events.CountMove);
    }

    private static bool Near((int x, int y) a, (int x, int y) b, int radius) => System.Math.Abs(a.x - b.x) <= radius && System.Math.Abs(a.y - b.y) <= radius;

    [Test]
    public void SixInAGroupMakeALineThatClearsItsRowOrColumn()
    {
        StartLevel(2);
        // Rows 0 to 2 of columns 7 and 8: six red elements, the line power-up's group size in MatchConfig; it falls to row 2.
        Tap(7, 0);
        Assert.AreEqual(ElementTypes.LineHor, At(7, 2).elementType.Value);
        var cleared = Cleared(() => Tap(7, 2, Settled)).OrderBy(c => c).ToList();
        // Its direction is drawn at random: row 2, or column 7 down to the board's last row (11), below the level's nine.
        Assert.IsTrue(cleared.SequenceEqual(Board.Where(c => c.y == 2)) || cleared.SequenceEqual(Board.Where(c => c.x == 7)));
        Assert.AreEqual(18, Match2Events.CountMove);
    }

    [Test]
    public void AGroupShowsThePowerUpItWouldMake()
    {
        StartLevel(6);
        Assert.AreEqual(PossiblePowerUpTypes.Range, At(0, 11).color.PossiblePowerUpType);
        Assert.AreEqual(PossiblePowerUpTypes.Color, At(8, 3).color.PossiblePowerUpType);
        Assert.AreEqual(PossiblePowerUpTypes.None, At(0, 0).color.PossiblePowerUpType);
    }

    [Test]
    public void SevenInAGroupMakeABombThatClearsTheCellsAroundIt()
    {
        StartLevel(6);
        // The bottom row, columns 0 to 6: seven red elements, the bomb's group size in MatchConfig.
        Tap(3, 11);
        Assert.IsTrue(At(3, 11).hasBomb);
        TapClears(3, 11, c => Near(c, (3, 11), 1));
    }

    [Test]
    public void NineInAGroupMakeAColourPowerUpThatClearsItsColour()
    {
        StartLevel(6);
        // Column 8, rows 3 to 11: nine blue elements, the colour power-up's group size.
        Tap(8, 11);
        Assert.AreEqual(ElementColors.Blue, At(8, 11).colorCompass.Value);
        var blue = Blue();
        Assert.Greater(blue.Count, 0);
        TapClears(8, 11, c => c == (8, 11) || blue.Contains(c));
    }

    [Test]
    public void SuperCellsMakePowerUpsByGroupSizeAndNineABigColourPowerUp()
    {
        StartLevel(9);
        // Five super cells along the top row, nine down column 8, seven along row 9.
        Tap(2, 0);
        Assert.IsTrue(At(2, 0).hasRocket);
        Tap(8, 8);
        Assert.AreEqual(Combination.BigColorCompass, At(8, 8).powerUpAnimation.Combination);
        Tap(7, 9);
        Assert.IsTrue(At(7, 9).hasBomb);
        // The bomb's blast reaches the big colour power-up, which clears the whole board.
        TapClears(7, 9, c => true);
    }

    [Test]
    public void TwoLinesMakeACross()
    {
        // Level 7 holds four pairs out of each other's reach; here two horizontal lines, at (0, 0) and (1, 0).
        StartLevel(7);
        TapClears(0, 0, c => c.x == 0 || c.y == 0);
    }

    [Test]
    public void TwoBombsClearSevenBySeven()
    {
        // Two bombs, at (7, 11) and (8, 11): the tapped one clears seven by seven around it.
        StartLevel(7);
        TapClears(8, 11, c => Near(c, (8, 11), 3));
    }

    [Test]
    public void ABombAndALineClearThreeRowsAndThreeColumns()
    {
        // A bomb at (4, 5) over a vertical line.
        StartLevel(7);
        TapClears(4, 5, c => System.Math.Abs(c.x - 4) <= 1 || System.Math.Abs(c.y - 5) <= 1);
    }

    [Test]
    public void TwoColourPowerUpsClearTheBoard()
    {
        // A red and a green colour power-up at (1, 9) and (2, 9).
        StartLevel(7);
        TapClears(1, 9, c => true);
    }

    [Test]
    public void TheLevelAbilityMakesAColourPowerUpOnceItsBarIsFull()
    {
        // Level 7's pairs fill its bar of 7 at the third: two lines give 3 (2, and 1 for the second line the cross fires), a bomb and a
        // line 2.5, two bombs 3.
        StartLevel(7);
        foreach (var (x, y) in new[] { (0, 0), (4, 5), (8, 11) }) Tap(x, y, Settled);
        // The level's colour power-ups at (1, 9) and (2, 9) stand; the ability turns a piece into a third, and its bar empties once it has played.
        RunUntil(() => Board.Count(c => At(c.x, c.y)?.hasColorCompass == true) == 3 && Match2Events.LevelAbilityProgress == 0 && BoardWaits.Settled());
        var moves = Match2Events.CountMove;
        var pair = BoardWaits.Pair(e => true).itemPosition.Value;
        Tap(pair.x, pair.y);
        Assert.AreEqual(moves - 1, Match2Events.CountMove);
    }

    [Test]
    public void AColourPowerUpAndALineTurnItsColourIntoLines()
    {
        // Level 8: three lone blue elements; a blue colour power-up at (5, 7) by a line, another at (4, 0) by a bomb.
        StartLevel(8);
        var blue = Blue();
        var cleared = Cleared(() => Tap(5, 7, Settled));
        // Each line's direction is drawn at random: each blue element's row or column is cleared, and nothing else.
        Assert.IsTrue(blue.All(b => Board.Where(c => c.y == b.y).All(cleared.Contains) || Board.Where(c => c.x == b.x).All(cleared.Contains)));
        Assert.IsTrue(cleared.All(c => c == (5, 7) || c == (6, 7) || blue.Any(b => b.x == c.x || b.y == c.y)));
    }

    [Test]
    public void AColourPowerUpAndABombTurnItsColourIntoBombs()
    {
        StartLevel(8);
        var blue = Blue();
        TapClears(4, 0, c => c == (4, 0) || c == (5, 0) || blue.Any(b => Near(c, b, 1)));
    }
}
}
