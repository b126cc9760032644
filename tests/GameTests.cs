/*
 * Drives a scene through Engine.Frame in fixed 0.02-second steps with chosen held keys, judging
 * the game only by which sprites are active, the score text, the controller's GameObject and
 * Engine.Quitted. xUnit builds a new instance for each test, so each test gets its own scene from
 * the constructor. Key helpers are called once per frame: Catching holds the chute of the egg
 * nearest to leaving, while Missing holds the next chute over and records the row about to be
 * missed. Run steps a fixed time and RunUntil steps until a condition holds.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Runs the game on the objects the example builds, one frame of <see cref="Frame"/> seconds at a
/// time, reading the results off the sprites, the score text and the controller's GameObject.
/// </summary>
public class GameTests
{
    /// <summary>
    /// At 0.02 seconds a frame, RunUntil's cap of 3000 frames is 60 seconds.
    /// </summary>
    const float Frame = 0.02f;
    static readonly KeyCode[] Chutes = { KeyCode.Q, KeyCode.A, KeyCode.W, KeyCode.S };
    static readonly KeyCode[] NoKeys = new KeyCode[0];
    readonly GameController _game;
    readonly StartButton _start;
    readonly ExitButton _exit;
    /// <summary>
    /// Row of the egg Missing last let through; read after a miss to find which side hatches.
    /// </summary>
    int _missedRow;

    public GameTests()
    {
        (_game, _start, _exit) = Scene.Build();
        // Runs Start on every behaviour, so each test begins with the round already set up.
        Engine.Frame(Frame);
    }

    GameObject[] Buckets => new[] { _game.Player.BucketA, _game.Player.BucketB, _game.Player.BucketC, _game.Player.BucketD };
    int LivesLost => _game.Lives.Objects.Count(o => o.activeSelf);

    /// <summary>
    /// Each active egg as (row 0-3, place 0-4), the 4 x 5 grid the scene builds.
    /// </summary>
    List<(int Row, int Place)> Eggs() =>
        Enumerable.Range(0, 4)
            .SelectMany(row => Enumerable.Range(0, 5).Select(place => (row, place)))
            .Where(e => _game.EggRows[e.row].Objects[e.place].activeSelf)
            .ToList();

    /// <summary>Every sprite that ShowAll lights.</summary>
    IEnumerable<GameObject> Segments() =>
        Buckets.Concat(new[] { _game.Player.TwiA, _game.Player.TwiB })
            .Concat(_game.EggRows.Concat(_game.ChickenRows).SelectMany(row => row.Objects))
            .Concat(_game.Shell).Concat(_game.Lives.Objects);

    // Eggs never share a place, so the one furthest along is the next to leave its chute.
    int? NextToLeave() => Eggs().OrderBy(e => e.Place).Select(e => (int?)e.Row).LastOrDefault();

    KeyCode[] Catching() => NextToLeave() is int row ? new[] { Chutes[row] } : NoKeys;

    KeyCode[] Missing()
    {
        if (NextToLeave() is not int row)
            return NoKeys;
        _missedRow = row;
        // Holds the neighbouring chute, so the bucket is never under the egg: row 3 gives (3 + 1)
        // % 4 = 0, key Q.
        return new[] { Chutes[(row + 1) % 4] };
    }

    void Run(float seconds, Func<KeyCode[]> keys = null)
    {
        // Rounding makes the float division land on whole frames: 0.76 / 0.02 gives 38 frames,
        // 0.08 gives 4.
        for (int frame = 0; frame < Math.Round(seconds / Frame); frame++)
            Engine.Frame(Frame, keys?.Invoke() ?? NoKeys);
    }

    /// <summary>Runs frames until done holds, and returns the seconds they took.</summary>
    float RunUntil(Func<bool> done, Func<KeyCode[]> keys = null)
    {
        int frame = 0;
        for (; !done(); frame++)
        {
            Assert.True(frame < 3000, "the awaited change did not come within a minute");
            Engine.Frame(Frame, keys?.Invoke() ?? NoKeys);
        }
        // Counts only the frames run before done first held, so 40 frames return 0.8 seconds.
        return frame * Frame;
    }

    [Fact]
    public void ARoundStartsOnLoadAndTheFirstEggComesAfterTheWait()
    {
        // On load only bucket A and TwiA show; every other segment is dark.
        Assert.DoesNotContain(Segments().Except(new[] { _game.Player.BucketA, _game.Player.TwiA }), o => o.activeSelf);
        Assert.True(_game.Player.BucketA.activeSelf && _game.Player.TwiA.activeSelf);
        Assert.Equal("0", _game.ScoreText.text);
        Assert.True(_game.Spike.activeSelf);

        // The first egg must not appear within 38 frames of load, but must within 4 more, at place
        // 0.
        Run(0.76f);
        Assert.Empty(Eggs());
        Run(0.08f);
        Assert.Single(Eggs());
        Assert.Equal(0, Eggs()[0].Place);
    }

    [Fact]
    public void KeysPickAChuteAndArrowsMoveWithinTheFour()
    {
        var presses = new[]
        {
            (KeyCode.S, 3), (KeyCode.Q, 0), (KeyCode.W, 2), (KeyCode.A, 1),
            (KeyCode.LeftArrow, 1), (KeyCode.UpArrow, 0), (KeyCode.UpArrow, 0), (KeyCode.RightArrow, 2),
            (KeyCode.RightArrow, 2), (KeyCode.DownArrow, 3), (KeyCode.DownArrow, 3), (KeyCode.LeftArrow, 1),
        };
        foreach (var (key, bucket) in presses)
        {
            // Each key is held for one frame; arrows move from the bucket the previous press left
            // and stop at the edge, e.g. from 0 RightArrow gives 2, from 3 LeftArrow gives 1, and
            // a repeated UpArrow stays at 0.
            Engine.Frame(Frame, key);
            Assert.Equal(Enumerable.Range(0, 4).Select(b => b == bucket), Buckets.Select(o => o.activeSelf));
            Assert.Equal(bucket <= 1, _game.Player.TwiA.activeSelf);
            Assert.Equal(bucket >= 2, _game.Player.TwiB.activeSelf);
        }
    }

    [Fact]
    public void EggsStepOnePlaceAlongTheirChuteAndStartOnlyBehindAGap()
    {
        int steps = 0, left = 0;
        for (int frame = 0; frame < 1000; frame++)
        {
            var before = Eggs();
            Engine.Frame(Frame, Catching());
            var after = Eggs();
            var gone = before.Except(after).ToList();
            var come = after.Except(before).ToList();
            // No two eggs share a place, even in different chutes.
            Assert.Equal(after.Count, after.Select(e => e.Place).Distinct().Count());
            // Each frame may show one step, one egg leaving from place 4, one new egg at place 0
            // with place 1 of its row empty, or no change.
            if (gone.Count == 1 && come.Count == 1)
            {
                Assert.Equal((gone[0].Row, gone[0].Place + 1), come[0]);
                steps++;
            }
            else if (gone.Count == 1)
            {
                Assert.Empty(come);
                Assert.Equal(4, gone[0].Place);
                left++;
            }
            else if (come.Count == 1)
            {
                Assert.Equal(0, come[0].Place);
                Assert.DoesNotContain((come[0].Row, 1), after);
            }
            else
                Assert.Empty(gone.Concat(come));
        }
        Assert.True(steps > 20 && left > 3);
    }

    [Fact]
    public void AnEggLeavingIntoTheBucketScores()
    {
        RunUntil(() => Eggs().Any(e => e.Place == 4));
        var egg = Eggs().Single(e => e.Place == 4);
        Engine.Frame(Frame, Chutes[egg.Row]);
        RunUntil(() => !Eggs().Contains(egg));

        Assert.Equal("1", _game.ScoreText.text);
        Assert.Equal(0, LivesLost);
    }

    [Fact]
    public void AMissHatchesAChickenOnItsSideAndTheThirdEndsTheRound()
    {
        for (int miss = 1; miss <= 3; miss++)
        {
            // Missing keeps the bucket off the leaving egg; _missedRow then gives the side, rows 0
            // and 1 being the left.
            RunUntil(() => LivesLost == miss, Missing);
            int side = _missedRow <= 1 ? 0 : 1;
            Assert.True(_game.Shell[side].activeSelf);
            Assert.False(_game.Shell[1 - side].activeSelf);
            var chicken = _game.ChickenRows[side].Objects;
            var run = new List<int>();
            // Collects each new position the chicken shows until it vanishes; it must walk 0, 1,
            // 2, 3.
            while (chicken.Any(o => o.activeSelf))
            {
                int shown = Array.FindIndex(chicken, o => o.activeSelf);
                if (run.LastOrDefault(-1) != shown)
                    run.Add(shown);
                Engine.Frame(Frame);
            }
            Assert.Equal(new[] { 0, 1, 2, 3 }, run);
            Assert.Empty(Eggs());
            Assert.DoesNotContain(_game.Shell, o => o.activeSelf);
            Assert.Equal(miss < 3, _game.gameObject.activeSelf);
        }
        // Snapshot after the third miss; two more seconds must change no sprite, spike included.
        var board = Segments().Append(_game.Spike).Select(o => o.activeSelf).ToList();
        Run(2);
        Assert.Equal(board, Segments().Append(_game.Spike).Select(o => o.activeSelf));
        Assert.Equal(3, LivesLost);
    }

    // A pass lasts six ticks whatever the number of eggs, so the time from an egg's start to its
    // first step measures the tick.
    float PassTime()
    {
        // Waits for a new egg at place 0, then times the frames until place 1 of its chute lights.
        var fresh = new List<(int Row, int Place)>();
        while (fresh.Count == 0)
        {
            var before = Eggs();
            Engine.Frame(Frame, Catching());
            fresh = Eggs().Except(before).Where(e => e.Place == 0).ToList();
        }
        return RunUntil(() => _game.EggRows[fresh[0].Row].Objects[1].activeSelf, Catching);
    }

    [Fact]
    public void CatchesQuickenTheRhythm()
    {
        float slow = PassTime();
        RunUntil(() => _game.ScoreText.text == "10", Catching);
        // Ten catches must shorten a pass by 0.06 to 0.18 seconds, that is 0.01 to 0.03 seconds
        // per tick over six ticks.
        Assert.InRange(slow - PassTime(), 0.06f, 0.18f);
    }

    [Fact]
    public void TheSpikeTogglesAfterTenToTwentySeconds()
    {
        // The first frame, run on load, counts too.
        Assert.InRange(Frame + RunUntil(() => !_game.Spike.activeSelf, Catching), 10, 20);
        // Catching keeps every egg caught, so the round is still running when the spike turns off.
        Assert.True(_game.gameObject.activeSelf);
        Assert.Equal(0, LivesLost);
    }

    [Fact]
    public void StartAfterALostRoundPlaysAFreshOne()
    {
        RunUntil(() => !_game.gameObject.activeSelf, Missing);
        // Clicking calls OnMouseDown on the button directly, outside a frame.
        Engine.Click(_start.gameObject);

        Assert.True(_game.gameObject.activeSelf);
        Assert.Equal("0", _game.ScoreText.text);
        Assert.Equal(0, LivesLost);
        Run(1);
        // One second in, exactly one egg shows, as on load.
        Assert.Single(Eggs());
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void ExitByClickOrEscapeLightsEverySegmentAndQuits(bool click)
    {
        // One second of play first, so exit happens mid-round.
        Run(1);
        if (click)
            Engine.Click(_exit.gameObject);
        else
            Engine.Frame(Frame, KeyCode.Escape);

        // Segments leaves out the spike, so only the listed sprites must be lit.
        Assert.All(Segments(), o => Assert.True(o.activeSelf));
        Assert.False(_game.gameObject.activeSelf);
        Assert.True(Engine.Quitted);
    }
}
