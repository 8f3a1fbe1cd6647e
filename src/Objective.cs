/*
 * Asset that pairs an objective message with the names of objects that must be destroyed.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "Objective", menuName = "ScriptableObjects/Objective", order = 2)]
public class Objective : ScriptableObject
{
    public string message;
    public List<string> requiresDestroyingGameObjectNames;
}
