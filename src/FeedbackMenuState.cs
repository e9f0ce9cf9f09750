/// <summary>
/// The steps of the feedback menu flow, from waiting for a sector to having given up.
/// </summary>
public enum FeedbackMenuState
{
	WaitingForSector,
	ShowingMenu,
	SentToPage,
	WaitingToPrestige,
	GaveUp
}
