/*
 * Asset listing the stages. On its first GetStageMap call, each StageProperty loads its map prefab
 * from Resources by path and caches the StageMap component; if none is found it logs an error,
 * returns null and tries again on the next call.
 */
using System.Collections.Generic;
using UnityEngine;

public class StageData : ScriptableObject
{
    public List<StageProperty> StageList = new List<StageProperty>();
}

[System.Serializable]
public class StageProperty
{
    public int stageID;
    public string stageName;
    public string stageMapResourcesPath;

    private StageMap _stageMap;

    public StageMap GetStageMap()
    {
        if (_stageMap == null)
        {
            _stageMap = Resources.Load<GameObject>(stageMapResourcesPath)?.GetComponent<StageMap>();

            if (_stageMap == null)
            {
                Debug.LogError("Cannot find any StageMap in current Resources Path.");
            }
        }

        return _stageMap;
    }
}
