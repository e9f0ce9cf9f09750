/// <summary>
/// The steps of the starter-pack button flow, from waiting for a sector until the pack is bought.
/// </summary>
public enum SpecialButtonState
{
	WaitingForSector,
	ShowingStarterPackButton,
	ShowingBuyStarterPackMenu,
	StarterPackBought
}
