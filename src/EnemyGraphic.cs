using UnityEngine;

/// <summary>
/// Sits on the enemy object, whose plane graphic comes from the object pool and is parented under
/// it.
/// </summary>
public class EnemyGraphic : MonoBehaviour
{
	/// <summary>
	/// A pooled graphic keeps the place it had before, so it is put at the enemy's own position.
	/// </summary>
	public void SetGraphic(GameObject graphic)
	{
		graphic.transform.localPosition = Vector3.zero;
	}
}
