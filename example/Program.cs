// The host's part of the engine and no more: it builds the two scenes the scripts find their objects in
// (in code, the way the engine would load them from the project's scene files; the art is blank), runs
// the frame loop in real time and turns each typed line into a tap or a button press.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;
using System.Threading;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Builds each scene's objects under the names and parent paths the scripts look up with
/// GameObject.Find, so renaming or reparenting one here breaks the script that looks for it.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Engine.Frame runs a scene's builder from the table filled here, so registering has to happen
    /// before the first frame that loads a scene; an index with no builder fails at that load.
    /// </summary>
    public static void Register()
    {
        Engine.RegisterScene(0, BuildMenu);
        Engine.RegisterScene(1, BuildGame);
    }

    private static void BuildMenu()
    {
        Make("Menu").AddComponent<MenuController>();
        GameObject music = Make("BGSound");
        music.AddComponent<AudioSource>();
        music.AddComponent<BGSound>();
        Make("Banner").AddComponent<BannerShow>();
        Make("Jugnu", Make("JugnuMain")).AddComponent<Jugnu>();
        Sound("ClickSound");
    }

    private static void BuildGame()
    {
        GameObject board = Make("Snake_Leader");
        // Difficulty1 to Difficulty3 are children of Snake_Leader, so they can be found by path
        // such as "Snake_Leader/Difficulty2".
        for (int i = 1; i <= 3; i++)
        {
            Make("Difficulty" + i, board).AddComponent<SpriteRenderer>();
        }
        GameObject[] pieces = new GameObject[2];
        for (int p = 1; p <= 2; p++)
        {
            // Each player has a box holding its name and score texts and its icon P1 or P2, and a
            // separate root piece Player1 or Player2 carrying the SmoothMove that ReportPieces
            // watches.
            GameObject box = Make("Player" + p + "Box");
            box.AddComponent<SpriteRenderer>();
            Make("name", box).AddComponent<TextMesh>();
            Make("score", box).AddComponent<TextMesh>();
            GameObject icon = Make("P" + p, box);
            icon.AddComponent<SpriteRenderer>();
            icon.AddComponent<Animator>();
            pieces[p - 1] = Make("Player" + p);
            pieces[p - 1].AddComponent<SpriteRenderer>();
            pieces[p - 1].AddComponent<SmoothMove>();
        }
        GameObject countdown = Make("321");
        countdown.AddComponent<Animation>();
        countdown.AddComponent<TextMesh>();
        Make("text", Make("playerTurn")).AddComponent<TextMesh>();
        Make("Timer").AddComponent<TextMesh>();
        GameObject dice = Make("DiceRoll");
        dice.AddComponent<SpriteRenderer>();
        dice.AddComponent<Animator>();
        Make("Finger", dice).AddComponent<SpriteRenderer>();
        Make("FullAds").AddComponent<FullAds>();
        foreach (string name in new[] { "ClickSound", "DiceSounds", "ClickSounds", "PlayerReachSounds", "LadderSounds", "SnakeSounds", "WinSounds" })
        {
            Sound(name);
        }
        GameObject glow = Make("glow");
        glow.AddComponent<SpriteRenderer>().enabled = false;
        GameObject win = Make("WinScreen");
        Make("PlayerWin", win).AddComponent<Text>();
        // ReplayPanel and WinScreen start inactive, and GameObject.Find skips inactive objects, so
        // the win screen is reached only through the WinScreen reference set below; no [hidden]
        // line is printed because Engine.Building is set while a builder runs.
        Make("ReplayPanel", win).SetActive(false);
        win.SetActive(false);
        // AddComponent wakes the script at once on an active object, so its Awake runs before the
        // fields below are set; Start runs in the next frame, after they are.
        GameController game = Make("GameController").AddComponent<GameController>();
        game.Player1 = pieces[0];
        game.Player2 = pieces[1];
        game.glow = glow;
        game.WinScreen = win;
        // Art("Piece", 4) gives Piece1 to Piece4, and Art("Dice", 6) gives Dice1 to Dice6.
        game.plrImage = Art("Piece", 4);
        game.Dice = Art("Dice", 6);
        game.s1 = Art("BoxIdle", 1)[0];
        game.s2 = Art("BoxTurn", 1)[0];
    }

    /// <summary>
    /// Without a parent the object is a root, and a scene load destroys each root that is not kept,
    /// together with its children.
    /// </summary>
    private static GameObject Make(string name, GameObject parent = null)
    {
        GameObject o = new GameObject(name);
        if (parent != null)
        {
            o.transform.SetParent(parent.transform);
        }
        return o;
    }

    // Each sound follows the "Sound" preference through ClickSound.
    private static void Sound(string name)
    {
        GameObject o = Make(name);
        o.AddComponent<AudioSource>();
        o.AddComponent<ClickSound>();
    }

    /// <summary>
    /// The sprites carry only a name: index i is named name plus i + 1, so Art("BoxIdle", 1)[0] is
    /// "BoxIdle1".
    /// </summary>
    private static Sprite[] Art(string name, int count)
    {
        Sprite[] sprites = new Sprite[count];
        for (int i = 0; i < count; i++)
        {
            sprites[i] = new Sprite { name = name + (i + 1) };
        }
        return sprites;
    }
}

public static class Program
{
    /// <summary>
    /// Holds the pieces seen moving, so that each move is reported once, when the piece stops.
    /// </summary>
    private static readonly HashSet<SmoothMove> moving = new HashSet<SmoothMove>();

    public static void Main()
    {
        Scenes.Register();
        // The reader thread fills this queue while the frame loop drains it without blocking, so
        // frames keep running while nothing is typed.
        BlockingCollection<string> typed = new BlockingCollection<string>();
        new Thread(() =>
        {
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                typed.Add(line);
            }
            // At the end of input, IsCompleted turns true once the queue is empty, and that ends
            // the frame loop.
            typed.CompleteAdding();
        }) { IsBackground = true }.Start();
        SceneManager.LoadScene(0);
        Stopwatch clock = Stopwatch.StartNew();
        double last = 0;
        while (!typed.IsCompleted)
        {
            while (typed.TryTake(out string line))
            {
                // "quit" ends the program at once, dropping any lines typed after it.
                if (line.Trim() == "quit")
                {
                    return;
                }
                // Empty entries are dropped, so extra spaces between words do no harm.
                Act(line.Split(' ', StringSplitOptions.RemoveEmptyEntries), line);
            }
            // Each frame's deltaTime is the real time since the previous frame, sleep and input
            // handling included; the first frame gets the time since the stopwatch started.
            double now = clock.Elapsed.TotalSeconds;
            Engine.Frame((float)(now - last));
            last = now;
            ReportPieces();
            // The 15 ms pause holds the loop to about 60 frames a second at most.
            Thread.Sleep(15);
        }
    }

    // "click X Y" taps the screen; "Method [number]" presses the button that calls that method of the
    // scene's script, after its click sound.
    private static void Act(string[] words, string line)
    {
        // number stays 0 for a one-word command, and it is passed only to a method that takes one
        // int.
        int number = 0;
        // Only three words with two numbers make a tap; anything else goes on to the method
        // lookup.
        if (words.Length == 3 && words[0] == "click" && float.TryParse(words[1], out float x) && float.TryParse(words[2], out float y))
        {
            Engine.Tap(x, y);
            return;
        }
        // One word, or a word and an integer: "SetMode 2" calls SetMode(2), and "SetMode two" is
        // not understood.
        if (words.Length == 1 || (words.Length == 2 && int.TryParse(words[1], out number)))
        {
            // Menu is tried before GameController, and only an active object is found, so only the
            // loaded scene's script answers.
            foreach (string holder in new[] { "Menu", "GameController" })
            {
                GameObject o = GameObject.Find(holder);
                MonoBehaviour script = o ? o.GetComponent<MonoBehaviour>() : null;
                // Only public methods declared by the script's own class qualify, so a private
                // Start or an inherited member such as StartCoroutine cannot be typed.
                MethodInfo method = script?.GetType().GetMethod(words[0], BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly);
                ParameterInfo[] parameters = method?.GetParameters();
                // The number of words after the name must equal the parameter count: "Play 1"
                // fails because Play takes none, and a method whose single parameter is not an int
                // never matches.
                if (parameters != null && parameters.Length == words.Length - 1 && (parameters.Length == 0 || parameters[0].ParameterType == typeof(int)))
                {
                    // Both scenes build a ClickSound object, so the click plays before the call,
                    // as a button would.
                    GameObject.Find("ClickSound").GetComponent<ClickSound>().Audioplay();
                    try
                    {
                        // An exception inside the method arrives wrapped in
                        // TargetInvocationException; its inner exception is printed and the loop
                        // goes on.
                        method.Invoke(script, parameters.Length == 0 ? null : new object[] { number });
                    }
                    catch (TargetInvocationException e)
                    {
                        Console.WriteLine("[error] " + e.InnerException.GetType().Name + ": " + e.InnerException.Message);
                    }
                    return;
                }
            }
        }
        Console.WriteLine("? not understood, ignored: " + line);
    }

    // Prints where a piece comes to rest: its square (column, row) and its position on the screen.
    private static void ReportPieces()
    {
        // In the menu scene there is no GameController, so nothing is reported.
        GameObject o = GameObject.Find("GameController");
        if (!o)
        {
            return;
        }
        GameController game = o.GetComponent<GameController>();
        foreach (GameObject piece in new[] { game.Player1, game.Player2 })
        {
            SmoothMove move = piece.GetComponent<SmoothMove>();
            // A move with equal start and end points is never recorded, so it prints nothing.
            if (move.IsMove && Vector3.Distance(move.StartPos, move.EndPos) > 0f)
            {
                moving.Add(move);
            }
            else if (!move.IsMove && moving.Remove(move))
            {
                Vector3 at = piece.transform.position;
                // IndexOf needs an exact match between the coordinate and an entry of xPos or
                // yPos, giving -1 for a position between squares.
                Console.WriteLine("[piece] " + piece.name + " rests on (" + Array.IndexOf(game.xPos, at.x) + "," + Array.IndexOf(game.yPos, at.y) + ") at " + at.x + ", " + at.y);
            }
        }
    }
}
