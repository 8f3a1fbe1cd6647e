/*
 * Walks an ordered list of objectives. Start shows the first one, and every 100 frames Update
 * checks whether any named target still exists among the scene's Destructibles. When none remain
 * it shows the next message, ending with VICTORY.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ObjectivesManager : MonoBehaviour
{
    public Objectives objectives;
    /// <summary>
    /// Starts at -1 so that the first SwitchToNextObjective call lands on index 0.
    /// </summary>
    int currentObjectiveIndex = -1;
    public UI ui;

    void Start()
    {
        SwitchToNextObjective();
    }

    void Update()
    {
        // Make sure the scene is initialized enough
        if (Time.frameCount % 100 == 0)
        {
            var currentObjective = getCurrentObjective();
            // An objective with no required names never completes on its own.
            if (currentObjective && currentObjective.requiresDestroyingGameObjectNames.Count > 0)
            {
                // Check if any required objects are left
                var objectnames = toNames(FindObjectsOfType<Destructible>());
                bool allDone = true;
                foreach(var name in currentObjective.requiresDestroyingGameObjectNames)
                {
                    if (objectnames.Contains(name))
                    {
                        allDone = false;
                        break;
                    }
                }

                if (allDone)
                {
                    SwitchToNextObjective();
                }
            }
        }
    }

    void SwitchToNextObjective()
    {
        currentObjectiveIndex++;
        var currentObjective = getCurrentObjective();
        if (currentObjective)
        {
            // Messages store line breaks as a literal backslash-n, which is turned into real
            // newlines here.
            ui.SetObjective(currentObjective.message.Replace("\\n", "\n"));
        } else
        {
            ui.SetObjective("VICTORY");
        }
    }

    List<string> toNames(Destructible[] destructibles)
    {
        List<string> result = new List<string>();
        foreach (var d in destructibles)
        {
            result.Add(d.gameObject.name);
        }
        return result;
    }

    Objective getCurrentObjective()
    {
        // Past the last objective this returns null, which SwitchToNextObjective shows as VICTORY
        // and Update treats as nothing to check.
        if (currentObjectiveIndex < objectives.objectives.Count)
        {
            return objectives.objectives[currentObjectiveIndex];
        } else
        {
            return null;
        }
    }
}
