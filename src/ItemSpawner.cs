/*
 * Inspector-only settings for spawning items: prefabs, parent and mover objects, distance, spacing
 * and timing values.
 */
using UnityEngine;

public class ItemSpawner : MonoBehaviour
{
    public GameObject[] Items;
    public GameObject parent;
    public GameObject mover;
    public float distance = 1000;
    public string itemName = "Item";
    public float betweenItems = 1.4f;
    public float betweenEachItemSet = 14f;
    public float itemsDurationOnEachSet = 14f;
}
