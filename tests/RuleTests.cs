/*
 * Each test loads a fresh level through Play, drives the running program with the player's
 * commands ("found", "drag", "wait") and then checks scene objects, component state or the loaded
 * level. Waits advance time in steps, so the checks rest on the timing of durations, for example a
 * 0.5 second job finishing before a 2 second one that was queued earlier.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The rules and branches that the jobs rest on.</summary>
public class RuleTests
{
    [Fact]
    public void BezierSegmentsJoinAtMidpointsTheRoundedPathWrapsAndTheLastSegmentsFinish()
    {
        Play.Load(1);
        Transform route = Play.Find("TrainRoute1").transform;
        var way = route.gameObject.AddComponent<Bezier>();
        way.controlPoints = Enumerable.Range(1, 6).Select(i => route.Find(i.ToString()).gameObject).ToArray();
        Vector3[] p = way.controlPoints.Select(go => go.transform.position).ToArray();
        // A segment's start at t 0 is the midpoint of its two control points, which is how
        // neighbouring segments join.
        Assert.True(way.GetPosition(2, 0) == (p[2] + p[3]) * 0.5f);
        // At t 0.5 the weights are 0.25 for each end midpoint and 0.5 for the middle control
        // point: 0.125 times a pair sum is a quarter of that pair's midpoint.
        Assert.True(way.GetPosition(1, 0.5f) == 0.125f * (p[1] + p[2]) + 0.5f * p[2] + 0.125f * (p[2] + p[3]));
        Assert.True(way.GetPosition(2, 1) == way.GetPosition(3, 0));
        // On the unrounded path, segment 5 at t 0.5 gives the same point as segment 3.
        Assert.True(way.GetPosition(5, 0.5f) == way.GetPosition(3, 0.5f));
        // The rounded path closes the loop through the midpoint of the last and first control
        // points.
        Assert.True(way.GetPositionRounded(4, 1) == (p[5] + p[0]) * 0.5f);
        Assert.True(way.GetPositionRounded(5, 0) == (p[5] + p[0]) * 0.5f);
        Assert.True(way.GetPositionRounded(5, 1) == way.GetPositionRounded(0, 0));
        // With six control points, only indices 3 to 5 count as finish points.
        Assert.Equal(new[] { false, false, false, true, true, true }, Enumerable.Range(0, 6).Select(way.IsFinishControlPoint));

        var mover = new GameObject("mover");
        mover.transform.position = way.GetPosition(0, 0);
        int segment = 0;
        float t = 0;
        // The segment and t are passed by ref and come back moved to the point 2 units ahead.
        Vector3 next = way.GetPositionToDistanceCurrentSegment(mover.transform, ref segment, ref t, 2);
        // The distance may run slightly past 2, up to 2.05.
        Assert.InRange(Vector3.Distance(mover.transform.position, next), 2, 2.05f);
        Assert.True(next == way.GetPosition(0, t));
    }

    [Fact]
    public void ScreenJobsFinishedBehindARunningOneAndEmptyBatchesCallBackOnce()
    {
        Play.Load(4);
        var screen = Play.Get<ScreenController>("EBlockManager");
        GameObject slowObject = new GameObject("slow"), quickObject = new GameObject("quick");
        int slow = 0, quick = 0, empty = 0;
        screen.ShiftWithCallback(() => slow++, new[] { new Vector3(10, 0, 0) }, 2, new[] { slowObject });
        screen.ShiftWithCallback(() => quick++, new[] { new Vector3(0, 5, 0) }, 0.5f, new[] { quickObject });
        screen.ScaleWithCallback(() => empty++, new Vector3[0], 1, new GameObject[0]);
        Play.Do("wait 0.1");
        // The empty batch calls back once, within the first 0.1 seconds.
        Assert.Equal(1, empty);
        Play.Do("wait 1");
        // By 1.1 seconds the quick job has finished, even though the slow job queued before it is
        // still running.
        Assert.Equal(new[] { 0, 1 }, new[] { slow, quick });
        Assert.True(quickObject.transform.position == new Vector3(0, 5, 0));
        Play.Do("wait 1.5");
        // By 2.6 seconds each callback has fired exactly once, so the empty batch never calls back
        // again.
        Assert.Equal(new[] { 1, 1, 1 }, new[] { slow, quick, empty });

        // A callback that queues the next move stops neither that move nor the frame's other jobs.
        GameObject chainingObject = new GameObject("chaining"), besideObject = new GameObject("beside");
        int chaining = 0, beside = 0, chained = 0;
        screen.ShiftWithCallback(() =>
        {
            chaining++;
            screen.ShiftWithCallback(() => chained++, new[] { Vector3.zero }, 0.5f, new[] { chainingObject });
        }, new[] { new Vector3(10, 0, 0) }, 0.5f, new[] { chainingObject });
        screen.ShiftWithCallback(() => beside++, new[] { new Vector3(10, 0, 0) }, 0.5f, new[] { besideObject });
        // Small steps stop soon after the first callback fires.
        while (chaining == 0)
            Play.Do("wait 0.03");
        // The other job of the same length still finished, even though the callback queued a new
        // move.
        Assert.Equal(1, beside);
        Play.Do("wait 1");
        Assert.Equal(1, chained);
        Assert.True(chainingObject.transform.position == Vector3.zero);
    }

    [Fact]
    public void SwipesCountVerticalMovesFirstAndIgnoreTheLeftFifth()
    {
        Play.Load(1);
        // This drag moves 300 left and 400 down, so it counts as vertical and the level stays
        // loaded.
        Play.Do("found", "drag 1000 200 700 600", "wait 1.1");
        Assert.Equal(1, Application.loadedLevel);
        // A horizontal drag starting at x 350 also leaves the level unchanged.
        Play.Do("drag 350 360 150 360", "wait 1.1");
        Assert.Equal(1, Application.loadedLevel);
    }

    [Fact]
    public void OutsidePhaseOneNewCarsComeOnlyAfterSixHaveGone()
    {
        Play.Load(2);
        Play.Do("found", "wait 21");
        Assert.NotNull(Play.Find("Car6_6"));
        // The loop is capped at 300 steps of 0.1 seconds while the sixth car is still present.
        for (int step = 0; step < 300 && Play.Find("Car6_6") != null; step++)
        {
            Assert.Null(Play.Find("Car1_7"));
            Play.Do("wait 0.1");
        }
        Play.Do("wait 0.5");
        Assert.NotNull(Play.Find("Car1_7"));
    }

    [Fact]
    public void SliderKnobsMoveOnlyOnADragThatHitsThemTheRightWayAndTheTipsOnlyWithTheMarkerInView()
    {
        Play.Load(1);
        GameObject tip = Play.Find("ImageTarget").transform.Find("Model").Find("tip1").gameObject;
        Play.Do("drag 100 450 200 450");
        Assert.False(tip.activeSelf);
        // After "found", neither of these drags shows the tip.
        Play.Do("found", "drag 300 450 400 450", "drag 100 630 0 630");
        Assert.False(tip.activeSelf);
        Assert.False(Play.Get<Camera>("OrbitCamera").enabled);
        // The same drag that did nothing before "found" now shows the tip.
        Play.Do("drag 100 450 200 450");
        Assert.True(tip.activeSelf);
    }
}
