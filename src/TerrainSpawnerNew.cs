/*
 * Instantiates the first three terrain prefabs under the ground container, one per frame, and
 * refreshes the cached terrain component list after each spawn.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TerrainSpawnerNew : MonoBehaviour
{
    public Transform groundContainer;
    public GameObject[] terrainPrefabs;

    private int spawnAmount;

    public ZippyTerrain2D[] terrains;

    bool spawning = true;

    private void Start()
    {
        StartCoroutine(LevelLoading());
    }

    IEnumerator LevelLoading()
    {
        while (spawning)
        {
            // Indexes 0, 1 and 2 of terrainPrefabs are used, so the array needs at least three
            // entries.
            if (spawnAmount < 3)
            {
                GameObject terrain = Instantiate(terrainPrefabs[spawnAmount]);
                terrain.transform.parent = groundContainer;
                terrains = groundContainer.GetComponentsInChildren<ZippyTerrain2D>();
                spawnAmount++;
            }
            yield return null;
        }
    }

    void Update()
    {


    }
}
