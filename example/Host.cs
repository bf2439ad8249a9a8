// Plays the host's part for a built scene: runs a player's commands, passing NGUI's clicks and drags, the phone's
// touches and Vuforia's marker status to the scripts as a frame would, and lists what the screen shows.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using UnityEngine;

public class Host
{
    readonly SceneBuilder scene;

    public Host(SceneBuilder scene)
    {
        this.scene = scene;
    }

    /// <summary>Runs one command line (see README); blank lines and lines starting with # do nothing.</summary>
    public void Execute(string line)
    {
        string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0 || w[0].StartsWith("#"))
            return;
        string rest = line.Trim().Substring(w[0].Length).Trim();
        switch (w[0])
        {
            case "click":
                Frame(() => Find(rest)?.SendMessage("OnClick"));
                break;
            case "drag":
                float dx = F(w[w.Length - 1]);
                string name = rest.Substring(0, rest.LastIndexOf(' '));
                Frame(() =>
                {
                    GameObject go = Find(name);
                    if (go == null)
                        return;
                    go.SendMessage("OnPress", true);
                    go.SendMessage("OnDrag", new Vector2(dx, 0));
                    go.SendMessage("OnPress", false);
                    go.SendMessage("OnClick");
                });
                break;
            case "tap":
                Vector2 p = new Vector2(F(w[1]), F(w[2]));
                Touching(p, Vector2.zero, TouchPhase.Began);
                Touching(p, Vector2.zero, TouchPhase.Ended);
                Settle();
                break;
            case "swipe":
                Swipe(new Vector2(F(w[1]), F(w[2])), new Vector2(F(w[3]), F(w[4])));
                break;
            case "track":
                bool found = w[1] == "found";
                Vector3 at = found ? new Vector3(F(w[2]), F(w[3]), SceneBuilder.Depth) : Vector3.zero;
                Frame(() =>
                {
                    if (found)
                        scene.tb.transform.position = scene.arCamera.ScreenToWorldPoint(at);
                    scene.tb.ReportStatus(found ? TrackableBehaviour.Status.DETECTED : TrackableBehaviour.Status.NOT_FOUND);
                });
                break;
            case "wait":
                Engine.Run(F(w[1]));
                break;
            case "show":
                Console.Write(Show());
                break;
            default:
                Console.WriteLine("unknown command: " + line);
                break;
        }
    }

    /// <summary>Each active object with an enabled UILabel, GUITexture, ResizeUI or Renderer, in scene order: its
    /// name, and the label's text or the texture's name.</summary>
    public string Show()
    {
        var text = new StringBuilder("--- screen ---\n");
        List(scene.root.transform, text);
        return text.ToString();
    }

    static void List(Transform t, StringBuilder text)
    {
        GameObject go = t.gameObject;
        if (!go.activeInHierarchy)
            return;
        string shown = null;
        var label = go.GetComponent<UILabel>();
        if (label && label.enabled)
            shown = label.text;
        var gui = go.GetComponent<GUITexture>();
        if (gui && gui.enabled)
            shown = gui.texture ? gui.texture.name : "";
        var ui = go.GetComponent<ResizeUI>();
        if (ui && ui.enabled)
            shown = ui.uitex ? ui.uitex.name : "";
        var r = go.GetComponent<Renderer>();
        if (r && r.enabled && shown == null)
            shown = "";
        if (shown != null)
            text.Append(go.name).Append(shown.Length > 0 ? ": " + shown.Replace("\r\n", " / ") : "").Append('\n');
        foreach (Transform child in t)
            List(child, text);
    }

    static GameObject Find(string name)
    {
        GameObject go = GameObject.Find(name);
        if (go == null)
            Console.WriteLine("no active object named " + name);
        return go;
    }

    // The input reaches the scripts during the next frame's Update, as NGUI's and Vuforia's do.
    void Frame(Action input)
    {
        scene.input.pending.Enqueue(input);
        Engine.Step();
        Settle();
    }

    // One frame with no finger down after each input, so that what it opened has started.
    static void Settle()
    {
        Input.SetTouches();
        Engine.Step();
    }

    // One finger: it begins, moves in five frames, and ends.
    static void Swipe(Vector2 from, Vector2 to)
    {
        Vector2 step = (to - from) / 5;
        Touching(from, Vector2.zero, TouchPhase.Began);
        for (int i = 1; i <= 5; i++)
            Touching(from + step * i, step, TouchPhase.Moved);
        Touching(to, Vector2.zero, TouchPhase.Ended);
        Settle();
    }

    static void Touching(Vector2 at, Vector2 delta, TouchPhase phase)
    {
        Input.SetTouches(new Touch { fingerId = 0, position = at, deltaPosition = delta, phase = phase });
        Engine.Step();
    }

    static float F(string s)
    {
        return float.Parse(s, CultureInfo.InvariantCulture);
    }
}

/// <summary>Stands in for NGUI's UICamera and Vuforia's tracker in the scene: the input that the host queues reaches
/// the scripts in this behaviour's Update, after the frame's Start calls, so a window opened last frame has
/// started before it is clicked.</summary>
public class HostInput : MonoBehaviour
{
    public readonly Queue<Action> pending = new Queue<Action>();

    void Update()
    {
        while (pending.Count > 0)
            pending.Dequeue()();
    }
}
