/*
 * Starts the table scene, then reads commands until input ends or the game asks to quit. Run and
 * Click turn each command into input changes, contact messages or menu calls, then advance Host by
 * one or more frames. Report compares the scene with what it last printed, held in shown,
 * lastBunnies, lastCue, soundsHeard and particlesSeen, and prints only the differences. A new
 * LevelController resets the text and particle baselines.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The start: loads the game's scenes on the stand-in for the engine and plays the host's part,
/// one typed command a line, printing after each what a player would see or hear change.
/// </summary>
public static class Program
{
    /// <summary>
    /// Each reported Text with the text last printed for it, newlines written as " / ".
    /// </summary>
    static readonly Dictionary<Text, string> shown = new Dictionary<Text, string>();
    static LevelController lastLevel;
    static string lastBunnies, lastCue;
    static int soundsHeard, particlesSeen;

    public static void Main()
    {
        PoolScene.Start();
        Report();
        string line;
        while (!Host.quitRequested && (line = Console.ReadLine()) != null)
        {
            line = line.Trim();
            // Blank lines and # lines are skipped without echo, frame or report.
            if (line.Length == 0 || line.StartsWith("#")) continue;
            Console.WriteLine("> " + line);
            bool known;
            try { known = Run(line.Split(' ', StringSplitOptions.RemoveEmptyEntries)); }
            catch (Exception e) when (e is FormatException || e is ArgumentException || e is IndexOutOfRangeException) { known = false; }
            if (!known) Console.WriteLine("  unknown command, skipped");
            // A scene that a command loaded starts in the next frame.
            if (LevelController.instance != lastLevel) Host.Frame();
            Report();
        }
        if (Host.quitRequested) Console.WriteLine("The game has quit.");
    }

    static bool Run(string[] words)
    {
        var level = LevelController.instance;
        switch (words[0])
        {
            case "mouse":
                Host.SetMouse(Number(words[1]), Number(words[2]));
                break;
            case "hold":
            case "release":
                Host.SetKey(Key(words[1]), words[0] == "hold");
                break;
            case "press":
                Host.SetKey(Key(words[1]), true);
                // Held for exactly one frame, so Input.down holds the key in that frame only; the
                // frame run after the switch sees it released.
                Host.Frame();
                Host.SetKey(Key(words[1]), false);
                break;
            case "wait":
                // Host.Run takes round(seconds × 60) frames, so "wait 0.5" runs 30; returning here
                // skips the extra frame below.
                Host.Run(Number(words[1]));
                return true;
            case "hit":
                var bunny = Bunny(words[1]);
                if (bunny == null) return true;
                // The partner is the first other live bunny; a lone bunny is sent a collision with
                // itself.
                var other = Host.Find<Bunny>().FirstOrDefault(b => b != bunny) ?? bunny;
                var speed = new Vector3(Number(words[2]), 0f, 0f);
                Host.Send(bunny.gameObject, "OnCollisionEnter", new Collision { gameObject = other.gameObject, relativeVelocity = speed });
                break;
            case "sink":
            case "off":
                var ball = words[1] == "cue" ? level.cueBallRb.gameObject : Bunny(words[1])?.gameObject;
                if (ball == null) return true;
                // sink triggers the first hole, off triggers the box under the table, each with
                // the ball's collider.
                var trigger = words[0] == "sink" ? PoolScene.hole.gameObject : PoolScene.recycler.gameObject;
                Host.Send(trigger, "OnTriggerEnter", ball.GetComponent<Collider>());
                break;
            case "settle":
                level.cueBallRb.velocity = Vector3.zero;
                foreach (var b in Host.Find<Bunny>()) b.rb.velocity = Vector3.zero;
                break;
            case "type":
                var field = words[1] == "player1" ? PoolScene.player1Name : words[1] == "player2" ? PoolScene.player2Name : null;
                if (field == null) return false;
                // Empty entries were dropped by the split, so "type player1 Red   Team" sets "Red
                // Team"; only click play passes it on through SetText.
                field.inputField.text = string.Join(" ", words.Skip(2));
                break;
            case "slide":
                var slider = words[1] == "pool" ? PoolScene.poolSlider : words[1] == "table" ? PoolScene.tableSlider :
                    words[1] == "threshold" ? PoolScene.thresholdSlider : null;
                if (slider == null) return false;
                // A hidden slider keeps its value, and the command still counts as known.
                if (!slider.gameObject.activeInHierarchy) { Console.WriteLine("  the options are not shown"); return true; }
                // Goes through the listener OptionSlider attached; Unity's Slider clamps to the
                // range and rounds when wholeNumbers is set.
                slider.value = Number(words[2]);
                break;
            case "click":
                return Click(words[1], level);
            default:
                return false;
        }
        Host.Frame();
        return true;
    }

    // The menu's buttons, as the game's menu wires them.
    static bool Click(string button, LevelController level)
    {
        if (!PoolScene.menu.activeInHierarchy) { Console.WriteLine("  the menu is not shown"); return true; }
        switch (button)
        {
            case "one": PoolScene.singlePlayerPref.SetKeyTrue(); level.SetSinglePlayer(); break;
            case "two": PoolScene.singlePlayerPref.SetKeyFalse(); level.SetTwoPlayer(); break;
            case "play": PoolScene.player1Name.SetText(); PoolScene.player2Name.SetText(); level.PlayAgain(); break;
            case "options": PoolScene.options.SetActive(true); break;
            case "back": PoolScene.options.SetActive(false); break;
            case "quit": level.ExitApplication(); break;
            default: return false;
        }
        Host.Frame();
        return true;
    }

    /// <summary>
    /// A non-number throws FormatException, which Main reports as unknown; several bunnies may
    /// share a ball number, and the first live one is taken.
    /// </summary>
    static Bunny Bunny(string number)
    {
        int n = int.Parse(number);
        var bunny = Host.Find<Bunny>().FirstOrDefault(b => b.ballNumber == n);
        if (bunny == null) Console.WriteLine("  no bunny #" + n + " on the table, skipped");
        return bunny;
    }

    /// <summary>
    /// Fire1 and Jump map to Mouse0 and Space; other names parse case-insensitively, so "press
    /// space" gives KeyCode.Space.
    /// </summary>
    static KeyCode Key(string name) =>
        name == "Fire1" ? KeyCode.Mouse0 : name == "Jump" ? KeyCode.Space : Enum.Parse<KeyCode>(name, true);

    /// <summary>
    /// Invariant culture, so "0.5" parses the same under any locale.
    /// </summary>
    static float Number(string text) => float.Parse(text, CultureInfo.InvariantCulture);

    static void Report()
    {
        var level = LevelController.instance;
        // lastLevel starts null, so the first report prints the load; bunny, cue and sound
        // baselines carry over a reload.
        if (level != lastLevel)
        {
            Console.WriteLine("  the pool table scene is loaded");
            lastLevel = level;
            shown.Clear();
            particlesSeen = 0;
        }
        // Disabled, fully transparent or empty Texts count as not shown, so a label faded to alpha
        // 0 by UIAlphaFader is reported gone.
        var visible = Host.Find<Text>().Where(t => t.enabled && t.color.a > 0f && t.text != "").ToList();
        foreach (var t in shown.Keys.Except(visible).ToList())
        {
            Console.WriteLine("  - " + t.name + " is gone");
            shown.Remove(t);
        }
        foreach (var t in visible)
        {
            string text = t.text.Replace("\n", " / ");
            if (!shown.TryGetValue(t, out var old) || old != text)
                Console.WriteLine("  " + (old == null ? "+ " : "~ ") + t.name + ": " + text);
            shown[t] = text;
        }
        // One entry per ball number, sorted, with its count, such as "#1 x1, #9 x2".
        string bunnies = string.Join(", ", Host.Find<Bunny>().GroupBy(b => b.ballNumber).OrderBy(g => g.Key).Select(g => "#" + g.Key + " x" + g.Count()));
        if (bunnies != lastBunnies) Console.WriteLine("  bunnies on the table: " + (bunnies == "" ? "none" : bunnies));
        lastBunnies = bunnies;
        var cue = level.cueBallRb;
        string cueState = cue.gameObject.activeInHierarchy ? "at " + cue.position + ", velocity " + cue.velocity : "not on the table";
        if (cueState != lastCue) Console.WriteLine("  cue ball " + cueState);
        lastCue = cueState;
        // Only a rise is printed; when the count falls, the baseline just drops to it.
        if (level.recyclerPS.particleCount > particlesSeen)
            Console.WriteLine("  particles emitted: " + (level.recyclerPS.particleCount - particlesSeen));
        particlesSeen = level.recyclerPS.particleCount;
        // soundsHeard indexes Host.played, so only sounds added since the last report print.
        foreach (var sound in Host.played.Skip(soundsHeard))
            Console.WriteLine("  sound: " + sound.clip.name + " at " + sound.transform.position + ", pitch " + sound.pitch.ToString("F2", CultureInfo.InvariantCulture));
        soundsHeard = Host.played.Count;
    }
}
