using System.Collections.Generic;
using TapjoyUnity;

public class IxdeniaOfferWall {
	const string OFFERWALL_PLACEMENT_NAME = "Offerwall";
	const string OFFERWALL_CURRENCY_NAME = "Gems";
	
	public delegate void CurrencyEarnedResponse(int amount);
	public static CurrencyEarnedResponse OnCurrencyEarned;
	static TJPlacement offerwallPlacement;
	static Queue<int> currencySpent = new Queue<int>();
	static bool listening;

	public static event System.Action OnOfferwallLoaded;
	public static event System.Action OnOfferwallLoadFailed;
	public static event System.Action OnConnectionStateChange;

	public static void Init() {
		// The listeners are static and outlive a reload of the game, so they are set up once.
		if(listening) {
			return;
		}
		listening = true;

		// Setup earned currency listener
		Tapjoy.OnEarnedCurrency += (string name, int amount) => {
			CurrencyEarned(amount);
		};

		// Setup balance listener
		Tapjoy.OnGetCurrencyBalanceResponse += (string name, int balance) => {
			// The whole reported balance is treated as earned, so it is spent back and credited
			// the same way.
			CurrencyEarned(balance); // balance in gems not cents
		};

		// Setup spend response listener to track spent currency
		Tapjoy.OnSpendCurrencyResponse += (string name, int balance) => {
			// Credits the oldest amount this class spent, not the balance the callback reports.
			if(currencySpent.Count > 0) {
				OnCurrencyEarned(currencySpent.Dequeue());
			}
		};

		Tapjoy.OnSpendCurrencyResponseFailure += (string message) => {
			// A failed spend drops its pending amount, so nothing is credited for it.
			if(currencySpent.Count > 0) {
				currencySpent.Dequeue();
			}
		};

		// Get content ready listener
		TJPlacement.OnContentReady += (TJPlacement placement) => {
			// Trigger a custom even for content loaded
			if(OnOfferwallLoaded != null) {
				OnOfferwallLoaded();
			}

			// Show content
			placement.ShowContent();
		};

		// Content request failure listener
		TJPlacement.OnRequestFailure += (TJPlacement placement, string error) => {
			// Trigger a custom even for content load failed
			if(OnOfferwallLoadFailed != null) {
				OnOfferwallLoadFailed();
			}
		};


		if(offerwallPlacement == null) {
			offerwallPlacement = TJPlacement.CreatePlacement(OFFERWALL_PLACEMENT_NAME);
		}
	}

	public static void ShowOfferwall() {
		if(offerwallPlacement != null) {
			offerwallPlacement.RequestContent();
		} else {
			// Covers ShowOfferwall being called before Init.
			offerwallPlacement = TJPlacement.CreatePlacement(OFFERWALL_PLACEMENT_NAME);
			offerwallPlacement.RequestContent();
		}
	}

	public static void GetCurrencyBalance() {
		Tapjoy.GetCurrencyBalance();
	}

	public static bool IsConnected() {
		return Tapjoy.IsConnected;
	}

	/// <summary>
	/// Earned gems are spent back from the Tapjoy account, and each amount waits in currencySpent
	/// until its spend is answered. Zero or negative amounts do nothing.
	/// </summary>
	static void CurrencyEarned(int amount) {
		// remove currency form TapJoy account to be responsible and avoid fraud
		if(amount > 0) {
			Tapjoy.SpendCurrency(amount);
			currencySpent.Enqueue(amount);
		}
	}
}
