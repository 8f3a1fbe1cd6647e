using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The engine stand-in is static, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Play
{
    // Loads "Main" as the start does; Main() also runs its first frame.
    public static void Load()
    {
        Scenes.Register();
        SceneManager.LoadScene("Main");
    }

    public static PlayerShip Main(bool turret = true)
    {
        Load();
        Object.FindObjectOfType<Turret>().gameObject.SetActive(turret);
        Run("1 0 0 0 0 0");
        return Scenes.ship;
    }

    public static string Run(string controlLine) => Program.Control(controlLine);
    public static T Find<T>(string name) where T : Object => Object.FindObjectsOfType<T>().First(c => c.name == name);
    public static int Count(string name) => Object.FindObjectsOfType<GameObject>().Count(o => o.name == name);
}
