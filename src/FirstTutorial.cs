/*
 * First-play tutorial driven by a state field that starts at Done. StartTutorial locks the UI and
 * then waits, in order, for a field tap, enough money for the second weapon type, the main weapons
 * menu opening, a tap on an unbought weapon, and a placed weapon. Each handler acts only in its
 * expected state, so a call out of order is ignored. The last step unlocks everything and reports
 * completion to the tutorial manager.
 */
using UnityEngine;

public class FirstTutorial : IxdeniaBehaviour
{

	public static FirstTutorial instance;

	FirstTutorialState state = FirstTutorialState.Done;


	public FirstTutorial()
	{
	}


	public void StartTutorial()
	{
		SetState(FirstTutorialState.WaitingForTap);
		ShowTapSign();
		MenusBar.instance.LockAllButtons();
		Proxy.instance.LockAllWeaponSlots();
		FieldTapNotifier.instance.TapEvent += OnTap;
		SlideUpPanel.instance.LockAllButtons();
	}


	void OnTap()
	{
		// Unsubscribes on the first tap received, whatever the state.
		FieldTapNotifier.instance.TapEvent -= OnTap;
		if (state == FirstTutorialState.WaitingForTap) {
			SetState(FirstTutorialState.WaitingForMoney);
			HideTapSign();
		}
	}


	public void OnMoneyChange()
	{
		if (state == FirstTutorialState.WaitingForMoney) {
			// The weapon at index 1 of the type list sets the money threshold through its next
			// price.
			WeaponType type = IxdeniaUtils.GetEnumList<WeaponType>()[1];
			if (Proxy.instance.GetMoney() >= Proxy.instance.GetWeaponModel(type).GetNextPrice(false)) {
				SetState(FirstTutorialState.PointingAtMainWeaponsMenu);
				PointAtWeaponsMenu();
				TutorialSign.instance.ShowText("FIRST_TUTORIAL_BUY");
				MenusBar.instance.UnlockMainWeaponsButton();
			}
		}
	}


	public void OnMainWeaponsMenuShown()
	{
		if (state == FirstTutorialState.PointingAtMainWeaponsMenu) {
			TutorialSign.instance.Hide();
			SetState(FirstTutorialState.PointingAtSecondWeapon);
			PointAtSecondWeapon();
			ImmobilizeMainWeaponsMenu();
			// Locks the bar again after the money step unlocked the weapons button.
			MenusBar.instance.LockAllButtons();
			MainWeaponsMenu.instance.DisablePrimaryTurretUpgradeButton();
		}
	}


	public void OnUnboughtWeaponTap()
	{
		if (state == FirstTutorialState.PointingAtSecondWeapon) {
			TutorialArrows.instance.HideArrows();
			SetState(FirstTutorialState.WaitingForWeaponPlaced);
			InstructionsSign.instance.HideCancelButton();
			Proxy.instance.UnlockAllWeaponSlots();
		}
	}


	public void OnWeaponPlaced(WeaponType weaponType)
	{
		if (state == FirstTutorialState.WaitingForWeaponPlaced) {
			SetState(FirstTutorialState.Done);
			TutorialSign.instance.ShowText("FIRST_TUTORIAL_DONE");
			// Hides the done text three seconds later.
			Invoke(HideSign, 3);
			MobilizeMainWeaponsMenu();
			InstructionsSign.instance.ShowCancelButton();
			MenusBar.instance.UnlockMainWeaponsButton();
			MainWeaponsMenu.instance.EnablePrimaryTurretUpgradeButton();
			MainWeaponsMenu.instance.UnlockAllButtons();
			TutorialManager.instance.FinishFirstTutorial();
			SlideUpPanel.instance.UnlockAllButtons();
		}
	}


	void ShowTapSign()
	{
		TutorialSign.instance.ShowText("FIRST_TUTORIAL_TAP");
	}


	void HideTapSign()
	{
		TutorialSign.instance.Hide();
	}


	void PointAtWeaponsMenu()
	{
		TutorialArrows.instance.ShowArrow(TutorialArrowType.MainWeaponsMenu);
	}


	void PointAtSecondWeapon()
	{
		TutorialArrows.instance.ShowArrow(TutorialArrowType.SecondWeapon);
	}


	void ImmobilizeMainWeaponsMenu()
	{
		MainWeaponsMenu.instance.Immobilize();
	}


	void MobilizeMainWeaponsMenu()
	{
		MainWeaponsMenu.instance.Mobilize();
	}


	public bool IsActive()
	{
		return state != FirstTutorialState.Done;
	}


	/// <summary>
	/// Apart from after completion, the main weapons menu may open only while the arrow points at
	/// it.
	/// </summary>
	public bool AllowsShowingMainWeaponsMenu()
	{
		return state == FirstTutorialState.Done || state == FirstTutorialState.PointingAtMainWeaponsMenu;
	}


	void HideSign()
	{
		TutorialSign.instance.Hide();
	}


	void SetState(FirstTutorialState state)
	{
		this.state = state;
	}


	public bool AllowsPrimaryTurretTap()
	{
		return state == FirstTutorialState.Done;
	}

}
