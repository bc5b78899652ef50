// Does the engine's part: fills the scenes as the editor would have and plays frames on typed commands.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Program
{
    /// <summary>
    /// Build indices follow this list: 0 is Menu, whose fill makes one "menu" object with
    /// ChangeScene, and 1 to 3 are Gameplay1 to Gameplay3, all built by FillLevel.
    /// </summary>
    public static void Fill()
    {
        SceneManager.scenes.Add(new("Menu", () => new GameObject("menu").AddComponent<ChangeScene>()));
        for (int i = 1; i <= 3; i++)
            SceneManager.scenes.Add(new("Gameplay" + i, FillLevel));
    }

    static void Box(GameObject owner, float width, float height, bool trigger = false)
    {
        var box = owner.AddComponent<Collider2D>();
        box.size = new Vector2(width, height);
        box.isTrigger = trigger;
    }

    static void FillLevel()
    {
        var target = new GameObject("target") { tag = "AI" };
        var ai = target.AddComponent<AIMovement>();
        ai.rb = target.AddComponent<Rigidbody2D>();
        target.AddComponent<SpriteRenderer>();
        var circle = target.AddComponent<CircleScript>();
        // The two boxes share the target's centre, so the 0.2 pointer overlaps the trigger within
        // 1.6 units on each axis, (3 + 0.2) / 2, but overlaps the solid box only within 0.6.
        Box(target, 1, 1);
        Box(target, 3, 3, true);

        var pointer = new GameObject("pointer") { tag = "Player" };
        pointer.AddComponent<PointerScript>();
        Box(pointer, 0.2f, 0.2f);

        var arm = new GameObject("arm").AddComponent<ArmCode>();
        arm.transform.position = new Vector2(0, -5);
        arm.player = pointer;

        // x == 0 picks the top and bottom walls, 18 wide and 2 tall; the side walls are 2 wide and
        // 10 tall, so the left one spans x from -11 to -9.
        foreach (var (x, y, rotation) in new[] { (-10, 0, -90), (10, 0, 90), (0, 6, 180), (0, -6, 0) })
        {
            var wall = new GameObject("wall");
            wall.transform.position = new Vector2(x, y);
            Box(wall, x == 0 ? 18 : 2, x == 0 ? 2 : 10);
            var code = wall.AddComponent<WallCode>();
            code.aiScript = ai;
            code.rotation = rotation;
        }

        // Each public GameObject field declared on CircleScript gets a new object named after the
        // field, so it can be found by that name; only CATNeutral and FollowText start active.
        foreach (var field in typeof(CircleScript).GetFields().Where(f => f.FieldType == typeof(GameObject) && f.DeclaringType == typeof(CircleScript)))
        {
            var shown = new GameObject(field.Name);
            shown.SetActive(field.Name is "CATNeutral" or "FollowText");
            field.SetValue(circle, shown);
        }
        // A RectTransform replaces the object's transform, so this is the scale that Show reports
        // as the bar.
        circle.rectTransform = new GameObject("time bar").AddComponent<RectTransform>();
        circle.aIMovement = ai;
        circle.armCode = arm;
    }

    // A load acts at the end of a frame.
    public static void Load(int index)
    {
        // This is a zero-length frame: time stays put, the queued scene is built at its end, and
        // the scene's objects get Start on the following frame.
        SceneManager.LoadScene(index);
        Engine.Frame(0);
    }

    public static void Play(float seconds, bool follow = false)
    {
        // Frames are fixed at 0.02 s and their count is rounded, so 3.2 s gives 160 frames.
        for (int i = 0; i < Math.Round(seconds * 50); i++)
        {
            var target = Engine.objects.FirstOrDefault(o => o.tag == "AI")?.transform.position;
            // Inverts Camera.ScreenToWorldPoint before the frame runs: a target at (1, -2) puts
            // the mouse at (890, 270).
            if (follow && target is Vector3 p)
                Input.mousePosition = new Vector3(p.x * 90 + 800, p.y * 90 + 450, 0);
            Engine.Frame(0.02f);
        }
    }

    static void Show()
    {
        Console.WriteLine($"{SceneManager.GetActiveScene().name} at {Engine.time:F2} s, cursor {(Cursor.visible ? "shown" : "hidden")}");
        foreach (var shown in Engine.objects.Where(o => o.activeSelf))
        {
            var (p, s, circle) = (shown.transform.position, shown.transform.localScale, shown.GetComponent<CircleScript>());
            Console.WriteLine($"  {shown.name} at ({p.x:F2}, {p.y:F2}, {p.z:F2}) turn {shown.transform.rotation.z:F0} scale ({s.x:F2}, {s.y:F2})"
                + (circle == null ? "" : $" {(circle.GetComponent<SpriteRenderer>().color.r == 1 ? "red" : "green")}, hold {circle.timer:F2}, bar {circle.rectTransform.localScale.x:F2}"));
        }
    }

    public static void Main()
    {
        Fill();
        Load(0);
        Show();
        string line;
        while (!Application.hasQuit && (line = Console.ReadLine()) != null)
        {
            // Looked up for each command, since the scene can change; it is null in levels, so
            // button and quit fall through to the help text.
            var menu = Engine.objects.Select(o => o.GetComponent<ChangeScene>()).FirstOrDefault(c => c != null);
            switch (line.Split(' ', StringSplitOptions.RemoveEmptyEntries))
            {
                case ["mouse", var x, var y] when float.TryParse(x, out var px) && float.TryParse(y, out var py):
                    Input.mousePosition = new Vector3(px, py, 0);
                    break;
                case [var verb and ("wait" or "follow"), var s] when float.TryParse(s, out var seconds):
                    Play(seconds, verb == "follow");
                    break;
                case ["button", var n] when menu != null && int.TryParse(n, out var index):
                    menu.MoveToScene(index);
                    // As in Load, this frame lets a load queued by the button take effect.
                    Engine.Frame(0);
                    break;
                case ["quit"] when menu != null:
                    menu.Exit();
                    break;
                default:
                    Console.WriteLine("commands: mouse X Y, wait S, follow S, button N, quit");
                    continue;
            }
            Show();
        }
    }
}
