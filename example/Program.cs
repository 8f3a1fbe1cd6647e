using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.SceneManagement;

// Starts the game at its menu and reads control lines from standard input (see README.md).
public static class Program
{
    const string Usage = "understood: start | quit | focus 0 | focus 1 | N mx my lx ly f (run N frames with Move, Look and Fire)";

    public static void Main()
    {
        bool running = true;
        Application.quitting += () => running = false;
        Scenes.Register();
        SceneManager.LoadScene("Menu");
        for (string line; running && (line = Console.ReadLine()) != null;) Console.WriteLine(Control(line));
    }

    public static string Control(string line)
    {
        var w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        var f = new float[5];
        if (line.Trim() is "start" or "quit")
        {
            var menu = UnityEngine.Object.FindObjectOfType<StartMenu>();
            if (!menu) return "no menu in this scene";
            if (line.Trim() == "start") menu.StartGame(); else menu.Quit();
            return line.Trim();
        }
        if (w.Length == 2 && w[0] == "focus" && w[1] is "0" or "1")
        {
            Engine.Focus(w[1] == "1");
            return line.Trim();
        }
        if (w.Length == 6 && int.TryParse(w[0], out int frames) && w.Skip(1).Select((s, i) => float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out f[i])).All(ok => ok))
        {
            Devices.Set("Move", new Vector2(f[0], f[1]));
            Devices.Set("Look", new Vector2(f[2], f[3]));
            Devices.Set("Fire", f[4]);
            for (int i = 0; i < frames; i++) Engine.Frame();
            return Status();
        }
        return Usage;
    }

    static string Status()
    {
        var s = FormattableString.Invariant($"frame {Time.frameCount} time {Time.time:F2}");
        var ship = Scenes.ship;
        if (!ship) return s + " | no ship";
        var ui = ship.ui;
        int Count(string name) => UnityEngine.Object.FindObjectsOfType<GameObject>().Count(o => o.name.StartsWith(name));
        return s + FormattableString.Invariant(
            $" | ship {ship.transform.position} speed {ship.GetComponent<Rigidbody>().velocity.magnitude:F2} health {ship.GetComponent<Destructible>().GetHealth():F2}") +
            FormattableString.Invariant($" | shield {ui.shieldLevel.transform.localScale.x:F2} lock {ui.cursorLock.color.a:F2} cursor {Cursor.lockState}") +
            FormattableString.Invariant($" | shake {ship.cinemachine.GetCinemachineComponent<Cinemachine.CinemachineBasicMultiChannelPerlin>().m_AmplitudeGain:F2}") +
            FormattableString.Invariant($" exhaust {ship.GetComponent<PlayerShipExhaust>().particleSystems[0].main.startSpeed.constant:F2}") +
            $" | objective \"{ui.objectiveText.text.Replace("\n", "\\n")}\"" +
            $" | lasers {UnityEngine.Object.FindObjectsOfType<Laser>().Length} explosions {Count("Explosion") + Count("DestructibleExplosion")} ripples {Count("Ripples")}" +
            $" | destructibles {string.Join(",", UnityEngine.Object.FindObjectsOfType<Destructible>().Select(d => d.name))}";
    }
}
