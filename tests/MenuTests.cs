/*
 * Loads the Menu scene and checks that the "quit" control raises Application.quitting. The "start"
 * control replaces the menu with Main's ship, after which "quit" returns a message instead.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class MenuTests
{
    [Fact]
    public void StartLoadsMainAndQuitRaisesQuitting()
    {
        Scenes.Register();
        SceneManager.LoadScene("Menu");
        var menu = Object.FindObjectOfType<StartMenu>();
        bool quit = false;
        System.Action onQuit = () => quit = true;
        Application.quitting += onQuit;
        Play.Run("quit");
        // Unsubscribing keeps the handler from firing into later tests.
        Application.quitting -= onQuit;
        Assert.True(quit);

        Play.Run("start");
        Assert.False(menu);
        Assert.True(Object.FindObjectOfType<PlayerShip>());
        Assert.Equal("no menu in this scene", Play.Run("quit"));
    }
}
