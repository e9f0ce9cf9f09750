// Stands in for the Tapjoy offer wall SDK (TapjoyUnity): always connected; content requests succeed and show;
// the currency balance is this stand-in's own account, 0 until a test credits it with AwardCurrency.
// Answers come through the events on a later frame, as the SDK's do.
namespace TapjoyUnity
{
	public static class Tapjoy
	{
		public delegate void OnEarnedCurrencyHandler(string currencyName, int amount);
		public delegate void OnGetCurrencyBalanceResponseHandler(string currencyName, int balance);
		public delegate void OnSpendCurrencyResponseHandler(string currencyName, int balance);
		public delegate void OnSpendCurrencyResponseFailureHandler(string errorMessage);

		public static event OnEarnedCurrencyHandler OnEarnedCurrency;
		public static event OnGetCurrencyBalanceResponseHandler OnGetCurrencyBalanceResponse;
		public static event OnSpendCurrencyResponseHandler OnSpendCurrencyResponse;
		public static event OnSpendCurrencyResponseFailureHandler OnSpendCurrencyResponseFailure;

		const string CURRENCY = "Gems";
		static int balance;

		public static bool IsConnected
		{
			get { return true; }
		}

		/// <summary>Not the game's call: a test credits the account, as an offer completed on the wall would.</summary>
		public static void AwardCurrency(int amount)
		{
			balance += amount;
		}

		public static void GetCurrencyBalance()
		{
			ServiceAnswers.Later(() =>
			{
				if (OnGetCurrencyBalanceResponse != null) OnGetCurrencyBalanceResponse(CURRENCY, balance);
			});
		}

		public static void SpendCurrency(int amount)
		{
			ServiceAnswers.Later(() =>
			{
				if (amount > balance)
				{
					if (OnSpendCurrencyResponseFailure != null) OnSpendCurrencyResponseFailure("Balance too low");
					return;
				}
				balance -= amount;
				if (OnSpendCurrencyResponse != null) OnSpendCurrencyResponse(CURRENCY, balance);
			});
		}
	}

	public class TJPlacement
	{
		public delegate void OnContentReadyHandler(TJPlacement placement);
		public delegate void OnRequestFailureHandler(TJPlacement placement, string error);

		public static event OnContentReadyHandler OnContentReady;
		public static event OnRequestFailureHandler OnRequestFailure;

		string name;

		public static TJPlacement CreatePlacement(string placementName)
		{
			return new TJPlacement { name = placementName };
		}

		public void RequestContent()
		{
			ServiceAnswers.Later(() =>
			{
				if (OnContentReady != null) OnContentReady(this);
			});
		}

		public void ShowContent()
		{
			UnityEngine.Debug.Log("Tapjoy: showing " + name);
		}
	}
}
