/*
 * Drives the game from standard input: Main loads the menu scene and answers each line with
 * Control's reply until input ends or Application.quitting fires. Control acts on the menu, sends
 * a focus message, or sets the Move, Look and Fire inputs and runs whole frames, after which
 * Status reports the ship, HUD and scene object counts.
 */
using System;
using System.Globalization;
using System.Linq;
using Cinemachine;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.SceneManagement;
using Object = UnityEngine.Object;

// Starts the game at its menu and reads control lines from standard input (see README.md).
public static class Program
{
    public static void Main()
    {
        bool running = true;
        // Once quitting fires, the running check ends the loop before another blocking read.
        Application.quitting += () => running = false;
        Scenes.Register();
        SceneManager.LoadScene("Menu");
        for (string line; running && (line = Console.ReadLine()) != null;) Console.WriteLine(Control(line));
    }

    public static string Control(string line)
    {
        // Invariant culture makes float.TryParse accept 0.5 and Status print dots, whatever the
        // host locale.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        var w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        var f = new float[5];
        if (w is ["start" or "quit"])
        {
            var menu = Object.FindObjectOfType<StartMenu>();
            if (!menu) return "no menu in this scene";
            if (w[0] == "start") menu.StartGame(); else menu.Quit();
        }
        else if (w is ["focus", "0" or "1"]) Engine.Focus(w[1] == "1");
        else if (w.Length == 6 && int.TryParse(w[0], out int frames) && w.Skip(1).Select((s, i) => float.TryParse(s, out f[i])).All(ok => ok))
        {
            // Example: "10 0 1 0 0 1" gives frames 10 and f = [0, 1, 0, 0, 1], so Move is (0, 1),
            // Look is (0, 0) and Fire is 1. Ten frames then add 0.2 to Time.time.
            Devices.Set("Move", new Vector2(f[0], f[1]));
            Devices.Set("Look", new Vector2(f[2], f[3]));
            Devices.Set("Fire", f[4]);
            for (int i = 0; i < frames; i++) Engine.Frame();
            return Status();
        }
        else return "understood: start | quit | focus 0 | focus 1 | N mx my lx ly f (run N frames with Move, Look and Fire)";
        // Echoes an accepted start, quit or focus command.
        return string.Join(' ', w);
    }

    static string Status()
    {
        var s = $"frame {Time.frameCount} time {Time.time:F2}";
        var ship = Scenes.ship;
        // Null before Main is built, and destroyed once a later scene load unloads it; a ship that
        // is only hidden is still reported.
        if (!ship) return s + " | no ship";
        var ui = ship.ui;
        // Matches by substring, so Explosion counts both Explosion(Clone) and
        // DestructibleExplosion(Clone). Templates are out of the scene, so only clones count.
        int Count(string name) => Object.FindObjectsOfType<GameObject>().Count(o => o.name.Contains(name));
        return s + $" | ship {ship.transform.position} speed {ship.GetComponent<Rigidbody>().velocity.magnitude:F2} health {ship.GetComponent<Destructible>().GetHealth():F2}" +
            $" | shield {ui.shieldLevel.transform.localScale.x:F2} lock {ui.cursorLock.color.a:F2} cursor {Cursor.lockState}" +
            $" | shake {ship.cinemachine.GetCinemachineComponent<CinemachineBasicMultiChannelPerlin>().m_AmplitudeGain:F2}" +
            $" exhaust {ship.GetComponent<PlayerShipExhaust>().particleSystems[0].main.startSpeed.constant:F2}" +
            $" | objective \"{ui.objectiveText.text.Replace("\n", "\\n")}\" | lasers {Object.FindObjectsOfType<Laser>().Length}" +
            $" explosions {Count("Explosion")} ripples {Count("Ripples")} | destructibles {string.Join(",", Object.FindObjectsOfType<Destructible>().Select(d => d.name))}";
    }
}
