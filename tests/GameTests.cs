/*
 * Runs xUnit tests on the game through Program. Each test loads a scene with Program.Load, moves
 * the mouse by setting Input.mousePosition, runs frames with Program.Play or Engine.Frame, and
 * checks objects looked up by name in Engine.objects. The static constructor registers the scenes
 * once for the whole class. All tests share the engine's static state, so each one starts by
 * loading a scene; the load's frame clears the previous scene's objects and coroutines. Level also
 * parks the mouse away from everything.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class GameTests
{
    static GameTests() => Program.Fill();

    static GameObject Find(string name) => Engine.objects.First(o => o.name == name);

    static string Scene => SceneManager.GetActiveScene().name;

    static void Mouse(float x, float y) => Input.mousePosition = new Vector3(x, y, 0);

    static void Level(int index)
    {
        Program.Load(index);
        // (-2000, -2000) pixels maps to about (-31.1, -27.2) in world units, outside the walls, so
        // the pointer touches nothing.
        Mouse(-2000, -2000);
    }

    [Fact]
    public void MenuShowsTheCursorAndStartsALevel()
    {
        Level(0);
        Cursor.visible = false;
        Program.Play(0.02f);
        Assert.True(Cursor.visible);
        Find("menu").GetComponent<ChangeScene>().MoveToScene(2);
        Program.Play(0.02f);
        Assert.Equal("Gameplay2", Scene);
    }

    [Fact]
    public void MenuQuits()
    {
        Level(0);
        Find("menu").GetComponent<ChangeScene>().Exit();
        Assert.True(Application.hasQuit);
    }

    [Fact]
    public void TargetRoamsAtTheLevelsSpeed()
    {
        foreach (var (level, speed) in new[] { (1, 5f), (2, 10f), (3, 1f) })
        {
            Level(level);
            // Runs Start without advancing time, so the spawn point is read before any movement.
            Engine.Frame(0);
            var target = Find("target").transform;
            var spawn = target.position;
            Assert.True(spawn.x % 1 == 0 && spawn.x >= -8 && spawn.x <= 7 && spawn.y % 1 == 0 && spawn.y >= -3 && spawn.y <= 4);
            Engine.Frame(0.02f);
            // One 0.02 s frame moves the target along up by speed times 0.02, which is 0.2 units
            // on level 2.
            Assert.Equal(spawn + target.up * 0.02f * speed, target.position);
            // Select is lazy: Distinct reads each heading after one more second of play.
            var headings = Enumerable.Range(0, 6).Select(_ => { Program.Play(1); return target.rotation.z; });
            Assert.True(headings.Distinct().Count() >= 3);
        }
    }

    [Fact]
    public void WallsTurnOnlyTheTarget()
    {
        Level(1);
        Engine.Frame(0);
        var target = Find("target").transform;
        var heading = target.rotation.z;
        // This puts the mouse at world (-10, 0), inside the left wall, which shows that the
        // pointer touching a wall leaves the heading alone.
        Mouse(-100, 450);
        Program.Play(0.04f);
        Assert.Equal(heading, target.rotation.z);
        // At x = -9 the target's 1-wide box overlaps the left wall, since the gap of 1 is less
        // than (1 + 2) / 2.
        target.position = new Vector3(-9, 0, 0);
        Program.Play(0.02f);
        Assert.Equal(-90, target.rotation.z);
    }

    [Fact]
    public void ArmAndPointerFollowTheMouse()
    {
        Level(1);
        Mouse(1200, 450);
        Program.Play(0.02f);
        // (1200 - 800) / 90 = 4.444..., and z is 0 - 10.
        Assert.Equal(new Vector3(4.4444447f, 0, -10), Find("pointer").transform.position);
        var arm = Find("arm").transform;
        Assert.False(Cursor.visible);
        Assert.Equal(-41.6, arm.rotation.z, 1);
        Assert.Equal(16.67, arm.localScale.y, 2);
        Mouse(1600, 900);
        Program.Play(0.02f);
        Assert.Equal(18, arm.localScale.y);
    }

    [Fact]
    public void HoldingForThreeSecondsWinsAndLoadsTheNextLevel()
    {
        foreach (var (level, next) in new[] { (1, "Gameplay2"), (2, "Gameplay3"), (3, "Menu") })
        {
            Level(level);
            // Follow keeps the mouse on the target for 160 frames.
            Program.Play(3.2f, true);
            Assert.True(Find("CAT").activeSelf && Find("WinText").activeSelf);
            Assert.False(Find("CATNeutral").activeSelf || Find("FollowText").activeSelf);
            Assert.Null(Find("target").GetComponent<AIMovement>());
            Assert.Null(Find("arm").GetComponent<ArmCode>());
            Program.Play(2);
            Assert.Equal(next, Scene);
        }
    }

    [Fact]
    public void ReturningWithinHalfASecondKeepsTheHold()
    {
        Level(1);
        Program.Play(1, true);
        var circle = Find("target").GetComponent<CircleScript>();
        var sprite = circle.GetComponent<SpriteRenderer>();
        var left = circle.timer;
        Mouse(-2000, -2000);
        Program.Play(0.3f);
        Assert.Equal(left, circle.timer, 1);
        Assert.Equal(1, sprite.color.r);
        Program.Play(0.3f, true);
        Assert.True(circle.timer < left);
        Mouse(-2000, -2000);
        Program.Play(0.6f);
        Assert.Equal(3, circle.timer);
        Assert.Equal(1, sprite.color.g);
    }

    [Fact]
    public void RunningOutOfTimeLosesAndAllowsNoWin()
    {
        Level(1);
        Program.Play(3.5f);
        Assert.Equal(4 / 7f, Find("time bar").transform.localScale.x, 2);
        Program.Play(3);
        Assert.False(Find("LoseText").activeSelf);
        Program.Play(2);
        Assert.True(Find("CATSad").activeSelf && Find("LoseText").activeSelf && Find("GreyScreen").activeSelf);
        Assert.Null(Find("target").GetComponent<AIMovement>());
        Program.Play(3.5f, true);
        Assert.Equal(0, Find("time bar").transform.localScale.x);
        Assert.False(Find("WinText").activeSelf);
        Program.Play(1.5f);
        Assert.Equal("Menu", Scene);
    }
}
