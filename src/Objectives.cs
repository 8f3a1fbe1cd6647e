/*
 * Asset that lists the objectives in the order ObjectivesManager shows them.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "Objectives", menuName = "ScriptableObjects/Objectives", order = 1)]
public class Objectives : ScriptableObject
{
    public List<Objective> objectives;
}
