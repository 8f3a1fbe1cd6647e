/*
 * Checks the objective banner. Its text follows the list order and advances only once every named
 * object of the current objective is destroyed. Its container slides from x 699 in to 300. An
 * empty list shows VICTORY at once.
 */
using UnityEngine;
using Xunit;

public class ObjectiveTests
{
    /// <summary>
    /// Reads the ship registered by the latest Main load.
    /// </summary>
    static string Text => Scenes.ship.ui.objectiveText.text;

    [Fact]
    public void ObjectivesSlideInInOrderUntilTheirObjectsAreGoneThenVictory()
    {
        var container = Play.Main(armed: false).ui.objectiveContainer.transform;
        Assert.Equal(("Destroy the turret", 699f), (Text, container.position.x));
        Play.Run("400 0 0 0 0 0");
        Assert.Equal(300, container.position.x);

        Object.Destroy(Play.Find<Turret>("Turret").gameObject);
        Play.Run("550 0 0 0 0 0");
        Assert.Equal("Destroy both reactors\nto win", Text);
        var reactors = System.Array.FindAll(Object.FindObjectsOfType<Destructible>(), d => d.name == "Reactor");
        Object.Destroy(reactors[0].gameObject);
        Play.Run("550 0 0 0 0 0");
        // With one reactor left, the banner stays in place at 300.
        Assert.Equal(300, container.position.x);
        Object.Destroy(reactors[1].gameObject);
        Play.Run("550 0 0 0 0 0");
        Assert.Equal("VICTORY", Text);
    }

    [Fact]
    public void EmptyListIsVictoryAtOnceAndAnObjectiveWithoutNamesStays()
    {
        Play.Load();
        var list = Object.FindObjectOfType<ObjectivesManager>().objectives.objectives;
        // Cleared before any frame runs, so the first frame already sees an empty list.
        list.Clear();
        Play.Run("1 0 0 0 0 0");
        Assert.Equal("VICTORY", Text);

        Play.Load();
        list = Object.FindObjectOfType<ObjectivesManager>().objectives.objectives;
        // Once its names are cleared, the first objective never completes, and its text is still
        // shown 600 steps later.
        list[0].requiresDestroyingGameObjectNames.Clear();
        Play.Run("600 0 0 0 0 0");
        Assert.Equal("Destroy the turret", Text);
    }
}
