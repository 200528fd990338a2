// Plays the engine's part: builds each scene's objects, then feeds a player's input for one round.
using static System.Console;
using UnityEngine;
using UnityEngine.UI;

// Registers the scene builders and loads Title at once, so the Title and Music objects exist
// before any frame runs.
Host.Start();
// One frame with Space newly down; a scene asked for during a frame is built at that frame's end.
Host.Hold(1, KeyCode.Space);
WriteLine("a key on the title: scene " + Engine.loadedScene);
Input.mousePosition = new Vector3(600, 450, 0);
// For a camera at the origin, ScreenToWorldPoint maps this point to x = (600 − 400) · 10 / 600 ≈
// 3.33 and y = (450 − 300) · 10 / 600 = 2.5.
Host.Frames(1);
WriteLine("mouse moved: shovel at " + GameObject.Find("Shovel").transform.position);
GameObject.Find("Spot 1").SendMessage("OnMouseDown");
WriteLine("Spot 1 clicked: shovel put away " + (GameObject.Find("Shovel") == null));
Ball ball = GameObject.Find("Ball").GetComponent<Ball>();
Input.axes["Turn"] = -1;
Host.Frames(15);
Input.axes["Turn"] = 0;
// eulerAngles wraps the summed angle into 0 to 360, so a turn of −10 degrees would print 350.
WriteLine("Turn held: meter at " + ball.powerMeter.transform.rotation.eulerAngles.z + " degrees");
Shoot(60);
// With drag 1 each frame divides the velocity by 1.02, so 300 frames cut the speed about 380-fold.
Host.Frames(300);
WriteLine("6 s later: ball speed " + ball.rb.velocity.magnitude);
Shoot(20);
// Two objects are named Hole; Find returns the first active one, and the argument becomes
// OnTriggerEnter2D's parameter.
ball.gameObject.SendMessage("OnTriggerEnter2D", GameObject.Find("Hole").GetComponent<Collider2D>());
WriteLine($"ball in the hole: in-hole sound {ball.ballInHole.isPlaying}, speed {ball.rb.velocity.magnitude}");
Host.Frames(151);
WriteLine($"3 s later: scene {Engine.loadedScene}, music on {GameObject.Find("Music") != null}");
Host.Hold(1, KeyCode.Space);
WriteLine("a key on the end screen: quitting " + Application.isQuitting);

void Shoot(int frames)
{
    Host.Hold(frames, KeyCode.Space);
    Host.Frames(25);
    WriteLine($"Space held {frames} frames: hit sound {ball.ballHit.isPlaying}, strokes {GameObject.Find("Strokes").GetComponent<Text>().text}, speed {ball.rb.velocity.magnitude}");
}

public static class Host
{
    public static void Start()
    {
        Engine.scenes["Title"] = () =>
        {
            new GameObject("Title").AddComponent<Title>();
            new GameObject("Music").AddComponent<Music>();
        };
        Engine.scenes["a"] = Level;
        Engine.scenes["End"] = () => new GameObject("End").AddComponent<End>();
        Engine.Start("Title");
    }

    public static void Frames(int count)
    {
        for (int i = 0; i < count; i++)
        {
            Engine.Frame();
        }
    }

    /// <summary>
    /// GetKeyDown is true only in the first held frame; after release heldBefore keeps the keys
    /// until the next frame ends, so back-to-back Hold calls with the same key give no second
    /// key-down.
    /// </summary>
    public static void Hold(int frames, params KeyCode[] keys)
    {
        Input.held.UnionWith(keys);
        Frames(frames);
        Input.held.ExceptWith(keys);
    }

    static void Level()
    {
        Camera cam = new GameObject("Main Camera").AddComponent<Camera>();
        new GameObject("Shovel").AddComponent<Shovel>().cam = cam;
        new GameObject("HUD");
        new GameObject("Strokes").AddComponent<Text>().text = "0";
        new GameObject("DigPrompt");
        for (int i = 1; i <= 2; i++)
        {
            GameObject spot = new GameObject("Spot " + i) { tag = "HolePoint" };
            spot.AddComponent<HolePoint>();
            spot.AddComponent<SpriteRenderer>();
            GameObject hole = new GameObject("Hole") { tag = "Hole" };
            hole.transform.parent = spot.transform;
            hole.AddComponent<Collider2D>();
            // Each spot's Hole starts inactive, so Find and tag searches see no hole until one is
            // activated.
            hole.SetActive(false);
        }
        GameObject ball = new GameObject("Ball");
        ball.AddComponent<Rigidbody2D>().drag = 1;
        Ball script = ball.AddComponent<Ball>();
        script.nextLevel = "End";
        script.powerMeter = script.powerDisplay = new GameObject("Power Meter");
        script.powerMeter.AddComponent<SpriteRenderer>();
        script.ballHit = ball.AddComponent<AudioSource>();
        script.ballInHole = ball.AddComponent<AudioSource>();
    }
}
