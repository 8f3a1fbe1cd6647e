using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The engine stand-in is static, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Play
{
    // Loads "Main" as the start does and runs its first frame.
    public static PlayerShip Main()
    {
        Scenes.Register();
        SceneManager.LoadScene("Main");
        Run("1 0 0 0 0 0");
        return Scenes.ship;
    }

    public static string Run(string controlLine) => Program.Control(controlLine);
    public static T Find<T>(string name) where T : Component => System.Array.Find(Object.FindObjectsOfType<T>(), c => c.name == name);
}
