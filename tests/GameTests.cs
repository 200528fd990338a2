using UnityEngine;
using UnityEngine.UI;
using Xunit;

// One class, as the stand-in's state is static.
public class GameTests
{
    static Ball Level()
    {
        Host.Start();
        // One frame already loads "a"; in the second O is no longer new, so the level's scripts
        // run Start without seeing a fresh key press.
        Host.Hold(2, KeyCode.O);
        return GameObject.Find("Ball").GetComponent<Ball>();
    }

    static Ball Dug()
    {
        Ball ball = Level();
        GameObject.Find("Spot 1").SendMessage("OnMouseDown");
        ball.rb.drag = 0;
        return ball;
    }

    static string Strokes() => GameObject.Find("Strokes").GetComponent<Text>().text;

    [Fact]
    public void AnyKeyOnTheTitleLoadsLevelAAndOnlyMusicLivesOn()
    {
        Host.Start();
        GameObject music = GameObject.Find("Music");
        Host.Hold(1, KeyCode.O);
        Assert.Equal("a", Engine.loadedScene);
        Assert.Same(music, GameObject.Find("Music"));
        Assert.Null(GameObject.Find("Title"));
    }

    [Fact]
    public void ShovelFollowsTheMouseInWorldUnitsAtDepth50()
    {
        Level();
        Input.mousePosition = new Vector3(700, 150, 0);
        Host.Frames(1);
        // (700 − 400) · 10 / 600 = 5 and (150 − 300) · 10 / 600 = −2.5 in world units for the
        // camera at the origin.
        Assert.Equal(new Vector3(5, -2.5f, 50), GameObject.Find("Shovel").transform.position);
    }

    [Fact]
    public void DiggingShowsOneHoleAndReadiesTheBall()
    {
        Ball ball = Level();
        Transform hud = GameObject.Find("HUD").transform;
        Assert.Equal(Vector3.zero, hud.localScale);
        GameObject[] spots = GameObject.FindGameObjectsWithTag("HolePoint");
        spots[1].SendMessage("OnMouseDown");
        spots[0].SendMessage("OnMouseDown");
        // After both clicks only the hole under spots[1], clicked first, may be active.
        Assert.Same(spots[1].transform, Assert.Single(GameObject.FindGameObjectsWithTag("Hole")).transform.parent);
        Assert.All(spots, spot => Assert.False(spot.GetComponent<SpriteRenderer>().enabled));
        Assert.Null(GameObject.Find("Shovel"));
        Assert.Equal(Vector3.zero, GameObject.Find("DigPrompt").transform.localScale);
        Assert.Equal(Vector3.one, hud.localScale);
        Assert.True(ball.ready);
    }

    [Fact]
    public void PuttShootsTheBallAtRestAlongTheAimWithTheCappedPeakPower()
    {
        Level();
        Host.Hold(20, KeyCode.Space);
        Host.Frames(20);
        Assert.Equal("0", Strokes());
        Ball ball = Dug();
        Input.axes["Turn"] = -1;
        Host.Frames(30);
        Input.axes["Turn"] = 0;
        Host.Hold(60, KeyCode.Space);
        Assert.Equal(1.3f + 5, ball.powerMeter.transform.localScale.x, 3);
        Host.Frames(25);
        Assert.Equal(0, ball.rb.velocity.x, 3);
        // With drag 0 the launch velocity is still intact 25 frames later: 400 · 5 · 0.02 = 40
        // along y.
        Assert.Equal(400 * 5 * 0.02f, ball.rb.velocity.y, 3);
        Assert.True(ball.ballHit.isPlaying);
        Assert.Equal("1", Strokes());
        foreach (float speed in new[] { 0.5f, 0.4f })
        {
            ball.rb.velocity = new Vector2(speed, 0);
            Host.Hold(10, KeyCode.Space);
            Host.Frames(10);
        }
        // Exactly one of the two set speeds is expected to allow another stroke.
        Assert.Equal("2", Strokes());
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void TheBallInTheHoleOrGODLoadsTheNextLevelThreeSecondsLater(bool cheat)
    {
        Ball ball = Dug();
        ball.rb.velocity = new Vector2(3, 0);
        if (cheat)
        {
            Host.Hold(1, KeyCode.G, KeyCode.O);
            Assert.False(ball.ballInHole.isPlaying);
            // G and O are still in heldBefore from the previous hold, so in this frame only D is
            // newly down.
            Host.Hold(1, KeyCode.G, KeyCode.O, KeyCode.D);
        }
        else
        {
            ball.gameObject.SendMessage("OnTriggerEnter2D", GameObject.Find("Hole").GetComponent<Collider2D>());
        }
        Assert.True(ball.ballInHole.isPlaying);
        Assert.Equal(Vector2.zero, ball.rb.velocity);
        Host.Frames(148);
        Assert.Equal("a", Engine.loadedScene);
        Host.Frames(4);
        // 148 frames are 2.96 s and 152 frames 3.04 s, bracketing the three-second wait in 0.02 s
        // steps.
        Assert.Equal("End", Engine.loadedScene);
    }

    [Fact]
    public void EscapeInALevelAndAnyKeyOnTheEndScreenQuit()
    {
        Level();
        Host.Hold(1, KeyCode.Escape);
        Assert.True(Application.isQuitting);
        Engine.Start("End");
        Host.Frames(1);
        Assert.False(Application.isQuitting);
        Host.Hold(1, KeyCode.D);
        Assert.True(Application.isQuitting);
    }
}
