using UnityEngine;

/// <summary>
/// Size of a plane prefab: the grid cells it takes in a wave and its hit radius around its center.
/// </summary>
public class EnemyMeasurements : MonoBehaviour
{
	public Vector2Int sizeInGrid;
	public float radius;
}
