// The engine host's part for the game: creates the GameObject with GameMgr, runs the frame loop and
// turns typed lines into input. Commands (one a line):
//   tap X Y          a tap at a screen point        key NAME       a key, e.g. Escape
//   press NAME       press and release an object    drag NAME DX DY  a drag on an object, the
//                                                    pointer moving DX DY pixels from where it is
//   call NAME METHOD a button's message to an object  frames N     run N frames
//   quit
using System;
using UnityEngine;

public static class Program
{
    public static void Main(string[] args)
    {
        var root = new GameObject("GameMgr");
        root.AddComponent<GameMgr>();
        Run(30);
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
            {
                continue;
            }
            switch (words[0])
            {
                case "quit":
                    return;
                case "tap":
                    Input.SetMouse(new Vector3(float.Parse(words[1]), float.Parse(words[2]), 0), true);
                    EngineLoop.Frame();
                    Input.SetMouse(Input.mousePosition, false);
                    break;
                case "key":
                    Input.PressKey(Enum.Parse<KeyCode>(words[1]));
                    break;
                case "press":
                    UICamera.Notify(Find(words[1]), "OnPress", true);
                    EngineLoop.Frame();
                    UICamera.Notify(Find(words[1]), "OnPress", false);
                    break;
                case "drag":
                    GameObject dragged = Find(words[1]);
                    Vector2 delta = new Vector2(float.Parse(words[2]), float.Parse(words[3]));
                    // Pressed over the object, the pointer then moves by the delta (off it unless zero).
                    UICamera.hoveredObject = dragged;
                    UICamera.Notify(dragged, "OnPress", true);
                    UICamera.Notify(dragged, "OnDragStart", null);
                    Input.mousePosition += (Vector3)delta;
                    UICamera.hoveredObject = delta == Vector2.zero ? dragged : null;
                    UICamera.Notify(dragged, "OnDrag", delta);
                    EngineLoop.Frame();
                    UICamera.Notify(dragged, "OnDragEnd", null);
                    UICamera.Notify(dragged, "OnPress", false);
                    UICamera.hoveredObject = null;
                    break;
                case "call":
                    UICamera.Notify(Find(words[1]), words[2], null);
                    break;
                case "frames":
                    Run(int.Parse(words[1]));
                    continue;
                default:
                    Console.WriteLine("unknown command: " + words[0]);
                    continue;
            }
            Run(30);
        }
    }

    // Frames in real time, so the server's replies arrive between them.
    private static void Run(int frames)
    {
        for (int i = 0; i < frames; i++)
        {
            EngineLoop.Frame();
            System.Threading.Thread.Sleep(33);
        }
    }

    private static GameObject Find(string name)
    {
        GameObject found = GameObject.Find(name);
        if (found == null)
        {
            Console.WriteLine("no object named " + name);
        }
        return found;
    }
}
