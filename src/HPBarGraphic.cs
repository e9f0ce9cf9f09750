using UnityEngine;

/// <summary>
/// Health of an enemy and its bar, on the first child of the plane graphic. The full health is
/// the current sector's enemy HP, times the boss factor for a boss.
/// </summary>
public class HPBarGraphic : MonoBehaviour
{
	public GameObject foreground;

	private IxdeniaNumber maxHP;
	private IxdeniaNumber currentHP;

	/// <summary>
	/// The graphic must already be parented under its enemy, whose name tells whether it is a boss.
	/// </summary>
	public void ResetBarAndHealth()
	{
		Enemy enemy = transform.parent.parent.GetComponent<Enemy>();
		if (enemy.IsBoss()) {
			maxHP = Model.instance.GetBossHP();
		}
		else {
			maxHP = Model.instance.GetEnemyHP();
		}
		currentHP = maxHP;
		IxdeniaUtils.SetBarWidth(foreground, currentHP, maxHP);
	}

	/// <summary>
	/// Health stops at zero, so the wave's summed HP never counts an overkill.
	/// </summary>
	public void TakeDamage(IxdeniaNumber damage)
	{
		currentHP -= damage;
		if (currentHP < IxdeniaNumber.ZERO) {
			currentHP = IxdeniaNumber.ZERO;
		}
		IxdeniaUtils.SetBarWidth(foreground, currentHP, maxHP);
	}

	public IxdeniaNumber GetCurrentHP()
	{
		return currentHP;
	}
}
