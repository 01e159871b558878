// Stand-in for the Zippy Terrain 2D asset (road and background generators): draws nothing, keeps
// the values the game sets and the roads it asks for.
using System.Collections.Generic;
using UnityEngine;

public class ZippyTerrain2D : MonoBehaviour { }

public class ZippyTerrain2DEndlessBG : MonoBehaviour
{
    public Transform follow;
}

public class ZippySequencial : MonoBehaviour
{
    public Transform follow;
    public int triggerID;
    /// <summary>The road indexes GenRoad was asked for, oldest first.</summary>
    [System.NonSerialized] public List<int> roadsAsked = new List<int>();

    public void GenRoad(int index) => roadsAsked.Add(index);
}
