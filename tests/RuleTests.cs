/*
 * Checks the game rules directly on GameManager and its Grid, without Player or the screen. Game
 * builds a 4 by 4 board holding only the given tiles, and move is called with the numeric
 * directions declared here. The tests cover which pairs merge and score, one merge per tile per
 * move, moves that change nothing, the game-over check, the start board, the small next value and
 * clone independence.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The game rules, through GameManager and Grid.</summary>
public class RuleTests
{
    /// <summary>
    /// The direction numbers passed to move. Down is never used here.
    /// </summary>
    private const int Up = 0, Right = 1, Left = 3;

    /// <summary>A game whose board holds just these tiles, given as (x, y, value).</summary>
    private static GameManager Game(params int[] tiles)
    {
        // A new GameManager(4) places its own start tiles, as
        // TheStartBoardHoldsA1AndA2AmongTwoToFourTiles shows, so its grid is replaced by an empty
        // one.
        GameManager game = new GameManager(4) { grid = new Grid(4, null) };
        for (int i = 0; i < tiles.Length; i += 3)
            game.grid.insertTile(new Tile(new Vector2(tiles[i], tiles[i + 1]), tiles[i + 2]));
        return game;
    }

    /// <summary>
    /// Flattens the 2-D cell array into one sequence and drops empty cells.
    /// </summary>
    private static int[] Values(GameManager game) { return game.grid.cells.Cast<Tile>().Where(t => t != null).Select(t => t.value).ToArray(); }

    /// <summary>
    /// A 1 and a 2 merge in either order, and equal tiles of 3 and above merge, each into their
    /// sum. The sum is also the score.
    /// </summary>
    [Theory]
    [InlineData(1, 2, 3)]
    [InlineData(2, 1, 3)]
    [InlineData(3, 3, 6)]
    [InlineData(48, 48, 96)]
    public void TilesThatMatchMergeIntoTheirSumAndScoreIt(int left, int right, int merged)
    {
        GameManager game = Game(0, 0, left, 1, 0, right);
        game.move(Left);
        Assert.Equal(merged, game.grid.cells[0, 0].value);
        Assert.Equal(merged, game.score);
        Assert.Equal(1, game.moves);
    }

    [Theory]
    [InlineData(1, 1)]
    [InlineData(2, 2)]
    [InlineData(3, 6)]
    public void TilesThatDoNotMatchOnlySlide(int left, int right)
    {
        // The tiles start at x 1 and x 3, so ending at x 0 and x 1 proves they slid without
        // merging. This covers 1 with 1, 2 with 2, and 3 with 6.
        GameManager game = Game(1, 0, left, 3, 0, right);
        game.move(Left);
        Assert.Equal(left, game.grid.cells[0, 0].value);
        Assert.Equal(right, game.grid.cells[1, 0].value);
        Assert.Equal(0, game.score);
    }

    [Fact]
    public void EachTileMergesOnceAMove()
    {
        // Four 3s in a row must give two 6s and a score of 12, not a single 12.
        GameManager game = Game(0, 0, 3, 1, 0, 3, 2, 0, 3, 3, 0, 3);
        game.move(Left);
        Assert.Equal(6, game.grid.cells[0, 0].value);
        Assert.Equal(6, game.grid.cells[1, 0].value);
        Assert.Equal(12, game.score);
    }

    [Fact]
    public void AMoveThatChangesNothingAddsNoTileAndNoMove()
    {
        // Both tiles already sit at x 0, so a left move changes nothing. A right move slides them,
        // counts one move and adds a third tile.
        GameManager game = Game(0, 0, 1, 0, 1, 3);
        game.move(Left);
        Assert.False(game.moved);
        Assert.Equal(0, game.moves);
        Assert.Equal(2, Values(game).Length);

        game.move(Right);
        Assert.Equal(1, game.moves);
        Assert.Equal(3, Values(game).Length);
    }

    [Fact]
    public void TheGameIsOverWhenTheBoardIsFullWithNoNeighboursToMerge()
    {
        // A checkerboard of 3s and 6s fills the board with no equal neighbours, so the game is
        // over after a move.
        GameManager game = Game();
        for (int x = 0; x < 4; x++)
            for (int y = 0; y < 4; y++)
                game.grid.insertTile(new Tile(new Vector2(x, y), (x + y) % 2 == 0 ? 3 : 6));
        game.move(Up);
        Assert.True(game.over);

        // A horizontal 1 and 2 make a mergeable pair. An up move cannot merge them, yet the game
        // is expected not to be over, so the check looks at neighbours in every direction.
        game.grid.cells[0, 0].value = 1;
        game.grid.cells[1, 0].value = 2;
        game.over = false;
        game.move(Up);
        Assert.False(game.over);
    }

    [Fact]
    public void TheStartBoardHoldsA1AndA2AmongTwoToFourTiles()
    {
        for (int seed = 0; seed < 50; seed++)
        {
            UnityEngine.Random.seed = seed;
            int[] values = Values(new GameManager(4));
            Assert.InRange(values.Length, 2, 4);
            Assert.Contains(1, values);
            Assert.Contains(2, values);
        }
    }

    [Fact]
    public void TheSmallNextValueFollowsSub()
    {
        // A board of 1, 1 and 2 makes sub return 1, and 200 draws give only 2s and 3s. A board of
        // one 1 and one 2 gives only 1s and 3s.
        GameManager moreOnes = Game(0, 0, 1, 1, 0, 1, 2, 0, 2);
        Assert.Equal(1, moreOnes.sub());
        int[] draws = Enumerable.Range(0, 200).Select(i => moreOnes.getRandomValue()).ToArray();
        Assert.Equal(new[] { 2, 3 }, draws.Distinct().OrderBy(v => v));

        GameManager balanced = Game(0, 0, 1, 1, 0, 2);
        draws = Enumerable.Range(0, 200).Select(i => balanced.getRandomValue()).ToArray();
        Assert.Equal(new[] { 1, 3 }, draws.Distinct().OrderBy(v => v));
    }

    [Fact]
    public void ACloneIsIndependentOfTheGameItWasTakenFrom()
    {
        // After the original merges its two 3s and the clone's first cell is changed, the original
        // keeps 6. The clone keeps its second 3, a score of 0 and 0 moves.
        GameManager game = Game(0, 0, 3, 1, 0, 3);
        GameManager clone = game.clone();
        game.move(Left);
        clone.grid.cells[0, 0].value = 12;
        Assert.Equal(6, game.grid.cells[0, 0].value);
        Assert.Equal(3, clone.grid.cells[1, 0].value);
        Assert.Equal(0, clone.score);
        Assert.Equal(0, clone.moves);
    }
}
