using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The engine stand-in is static, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Play
{
    // Loads "Main" as the start does; Main() also runs its first frame, with the turret's gun left
    // empty unless armed.
    public static PlayerShip Load()
    {
        Scenes.Register();
        SceneManager.LoadScene("Main");
        return Scenes.ship;
    }

    public static PlayerShip Main(bool armed = true)
    {
        var ship = Load();
        if (!armed) Object.FindObjectOfType<Turret>().gun.flashes = new ParticleSystem[0];
        Run("1 0 0 0 0 0");
        return ship;
    }

    public static string Run(string controlLine) => Program.Control(controlLine);
    public static T Find<T>(string name) where T : Object => Object.FindObjectsOfType<T>().First(c => c.name == name);
    public static int Count(string name) => Object.FindObjectsOfType<GameObject>().Count(o => o.name == name);
}
