/*
 * Drives the game scene as a user would. Each test starts a new game from the menu, sends taps,
 * swipes, keys and clicks through Session, and reads the printed screen back through Session's
 * Number, Board and Tiles parsers. Some steps go straight to Engine instead: pressing and
 * releasing at screen points, stepping single frames, or reading object names and scales.
 * Session's constructor resets the static state each test shares.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Scene 1: the game.</summary>
public class GameTests
{
    /// <summary>
    /// Maps the last token of the NEXT line to the tile value it previews, which is 1, 2 or 3.
    /// </summary>
    private static readonly Dictionary<string, int> previewValues = new Dictionary<string, int> { { "#007E78", 1 }, { "#CE4B1C", 2 }, { "#FFFFFF", 3 } };
    private static readonly string[] directions = { "left", "up", "right", "down" };

    private static Session NewGame()
    {
        Session s = new Session();
        s.Do("click NEW GAME");
        return s;
    }

    /// <summary>
    /// Takes the first screen line starting with NEXT and looks up its last token. A missing line
    /// or an unknown token throws, so calling this alone already checks that a preview is shown.
    /// </summary>
    private static int Preview(Session s) { return previewValues[s.screen.Split('\n').First(l => l.StartsWith("NEXT")).Split(' ').Last()]; }

    [Fact]
    public void ANewBoardHasTwoToFourTilesWithA1AndA2AndScoreMovesBestAndPreview()
    {
        // The best is set to 0 before the session starts, so BEST is expected to read 0 below.
        ScoreUtils.saveBest(0);
        Session s = NewGame();
        Assert.Equal(4, s.Board().Count);
        Assert.All(s.Board(), row => Assert.Equal(4, row.Length));
        int[] tiles = s.Tiles();
        Assert.InRange(tiles.Length, 2, 4);
        Assert.Contains(1, tiles);
        Assert.Contains(2, tiles);
        Preview(s);
        Assert.Equal(0, s.Number("SCORE"));
        Assert.Equal(0, s.Number("MOVES"));
        Assert.Equal(0, s.Number("BEST"));
    }

    [Fact]
    public void SwipesSlideTilesAddThePreviewedTileAndCountMoves()
    {
        Session s = NewGame();
        // A drag with equal sideways and vertical offsets is expected to count as no swipe: the
        // board stays the same and no swipe sound plays.
        Engine.Press(Player.middle);
        Engine.Release(Player.middle + new Vector3(40, -40, 0));
        int[] before = s.Tiles();
        s.Do("wait 1");
        Assert.Equal(before, s.Tiles());
        Assert.DoesNotContain("> sound: swipe", s.screen);

        bool grown = false;
        // Forty swipes cycle left, up, right, down. A swipe that changes nothing is allowed, and
        // it must leave the move count and the sound alone.
        for (int i = 0; i < 40; i++)
        {
            List<int[]> board = s.Board();
            int moves = s.Number("MOVES"), score = s.Number("SCORE"), next = Preview(s);
            Engine.Press(Player.middle);
            Engine.Release(Player.middle + Player.swipes[directions[i % 4]]);
            // Ten frames are stepped before waiting, so a newly added tile can be seen
            // mid-animation with an x scale below 1.25. One sighting over all forty swipes is
            // enough.
            for (int frame = 0; frame < 10; frame++) Engine.Frame();
            grown |= Engine.objects.Any(o => o.name == "Tile(Clone)" && o.transform.localScale.x < 1.25f);
            s.Do("wait 1");

            if (s.Board().SelectMany(r => r).SequenceEqual(board.SelectMany(r => r)))
            {
                Assert.Equal(moves, s.Number("MOVES"));
                Assert.DoesNotContain("> sound: swipe", s.screen);
                continue;
            }
            Assert.Equal(moves + 1, s.Number("MOVES"));
            Assert.Contains("> sound: swipe", s.screen);
            int[] tiles = board.SelectMany(r => r).Where(v => v > 0).ToArray();
            // Merging keeps the sum of the values and the new tile adds the previewed value. For
            // example, a board summing to 6 with a preview of 3 must sum to 9 afterwards.
            Assert.Equal(tiles.Sum() + next, s.Tiles().Sum());
            // One new tile is added per move, so the tile count can only fail to grow if at least
            // one merge happened, and a merge is what raises the score. For example, 3 tiles with
            // one merge become 2 plus 1 new tile, which is 3 and not more than 3, and the score
            // must rise.
            Assert.Equal(s.Number("SCORE") > score, s.Tiles().Length <= tiles.Length);
        }
        Assert.True(grown, "no tile grew in");
        Assert.True(s.Number("SCORE") > 0);
    }

    [Fact]
    public void UndoStepsBackUpToFiveMovesThenHides()
    {
        Session s = NewGame();
        List<string> boards = new List<string>();
        // A board is recorded only when MOVES equals the number recorded so far, so boards[k]
        // holds the tiles after k moves, and swipes that move nothing add no entry.
        for (int i = 0; s.Number("MOVES") < 6; i++)
        {
            if (s.Number("MOVES") == boards.Count) boards.Add(string.Join(",", s.Tiles()));
            s.Do("swipe " + directions[i % 4]);
        }
        Assert.Contains("UNDO (5)", s.screen);
        // With n = 4, the first undo must restore the board after 5 moves, show MOVES 5 and show
        // UNDO (4). After the fifth undo the screen shows REPLAY and BACK with no undo button.
        for (int n = 4; n >= 0; n--)
        {
            s.Do("tap Undo");
            Assert.Equal(boards[n + 1], string.Join(",", s.Tiles()));
            Assert.Equal(n + 1, s.Number("MOVES"));
            Assert.Contains(n > 0 ? "UNDO (" + n + ")" : "REPLAY   BACK", s.screen);
        }
        // A sixth undo finds no Undo object at all.
        Assert.Equal("no object named Undo\n", s.Do("tap Undo"));
    }

    [Fact]
    public void ReplayAsksAndYesRestartsWhileNoCloses()
    {
        Session s = NewGame();
        s.Do("swipe left", "swipe up", "tap Replay");
        Assert.Contains("Do you want to restart game?", s.screen);
        string board = string.Join(",", s.Tiles());
        s.Do("click NO");
        Assert.DoesNotContain("window:", s.screen);
        Assert.Equal(board, string.Join(",", s.Tiles()));

        // Do returns everything both commands printed, so the interstitial line is checked across
        // the tap and the click, not only on the last screen.
        string printed = s.Do("tap Replay", "click YES");
        Assert.DoesNotContain("window:", s.screen);
        Assert.Equal(0, s.Number("MOVES"));
        Assert.Contains("> Ad: interstitial shown", printed);
    }

    [Fact]
    public void BackOrEscapeAsksAndYesGoesToTheMenuWhileNoCloses()
    {
        Session s = NewGame();
        s.Do("tap Back");
        Assert.Contains("Do you want to exit game?", s.screen);
        s.Do("click NO");
        Assert.StartsWith("== game ==", s.screen);
        Assert.DoesNotContain("window:", s.screen);

        s.Do("key escape");
        Assert.Contains("Do you want to exit game?", s.screen);
        string printed = s.Do("click YES");
        Assert.StartsWith("== menu ==", s.screen);
        Assert.Contains("> Ad: interstitial shown", printed);
    }

    [Fact]
    public void GameOverSavesTheBestShowsTheGrownBoxAndItsButtonsWork()
    {
        Session s = NewGame();
        s.PlayToGameOver();
        int first = s.Number("SCORE");
        Assert.Equal(first, s.Number("BEST"));
        Assert.Equal(first, ScoreUtils.getBest());
        Assert.Contains("> Ad: interstitial shown", s.screen);
        Assert.Contains("> sound: game over", s.screen);
        // The game-over box is expected at an x scale of exactly 0.22 once the end is reached.
        Assert.Equal(0.22f, Engine.objects.First(o => o.name == "gameOverBox").transform.localScale.x);
        Assert.DoesNotContain("UNDO", s.screen);

        s.Do("tap overReplayButton");
        Assert.DoesNotContain("GAME OVER", s.screen);
        Assert.Equal(0, s.Number("MOVES"));
        s.PlayToGameOver();
        // The second game keeps the higher of the two scores as the best, and BEST shows the saved
        // value.
        Assert.Equal(System.Math.Max(first, s.Number("SCORE")), ScoreUtils.getBest());
        Assert.Equal(ScoreUtils.getBest(), s.Number("BEST"));

        // Each exit is tried from a game-over screen. A new game is then played to its end so that
        // the next exit starts from the same state.
        foreach (string exit in new[] { "tap overMainMenuButton", "key escape", "tap Back" })
        {
            s.Do(exit);
            Assert.StartsWith("== menu ==", s.screen);
            s.Do("click NEW GAME");
            s.PlayToGameOver();
        }
    }
}
