using TMPro;
using UnityEngine;

/// <summary>
/// Floating texts over the field: "+money" when an enemy dies and the crit text on a critical hit.
/// Each text rises and is destroyed at the end of its rise.
/// </summary>
public class MoneyTextManager : IxdeniaBehaviour
{
	public static MoneyTextManager instance;

	private const float RISE = 1f;
	private const float DURATION = 1f;

	public GameObject moneyTextPrefab;
	public GameObject critTextPrefab;

	void Awake()
	{
		instance = this;
	}

	public void SpawnTextAt(GameObject at, string text, bool isCrit = false)
	{
		GameObject textObject;
		if (isCrit) {
			textObject = Instantiate(critTextPrefab, transform);
		}
		else {
			textObject = Instantiate(moneyTextPrefab, transform);
		}
		textObject.GetComponent<TextMeshPro>().text = text;
		textObject.transform.position = at.transform.position;
		IxdeniaTween.use(textObject)
			.moveTo(at.transform.position + Vector3.up * RISE, DURATION, Easing.quadOut)
			.call(() => {
				Destroy(textObject);
			});
	}
}
