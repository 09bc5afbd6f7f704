using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Tutorial phrases, indexed by stage count.
/// </summary>
public class InGameTutorialConfig : ScriptableObject
{
    [SerializeField]
public List<string>phrase;

}
