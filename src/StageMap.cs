/*
 * Marker transforms for a stage's black holes, items and start points.
 */
using System.Collections.Generic;
using UnityEngine;
using TalteBex;

public class StageMap : JalnovexBehaviour
{
    public List<Transform> BlackholePosition;
    public List<Transform> ItemPosition;
    public List<Transform> StartPosition;
}
