/// <summary>
/// The stages of the first-gift flow, from waiting for a sector until the gift is claimed.
/// </summary>
public enum FirstGiftState
{
	WaitingForSector,
	ExitedWhileWaitingTimeOrShowingGiftsMenu,
	ShowingFirstGiftMenu,
	FirstGiftClaimed
}
