
/// <summary>
/// Store panel for the Tapjoy item, whose buy button opens an offerwall instead of a purchase.
/// Pressing it disables the button and sets a waiting flag; while that flag is set, connection
/// changes cannot re-enable the button, and only a load or load-failure answer clears it. Awake
/// registers the static instance and the offerwall handlers, and OnDestroy removes them.
/// </summary>
public class TapjoyItemPanel : StoreItemPanel
{
    public static TapjoyItemPanel instance;

    IxdeniaButton buyButton;
    bool isWaitingToShowOfferwall;

    public static string GetEnabledBuyButtonText()
    {
        return Localization.GetText("FREE");
    }

    void Awake()
    {
        instance = this;

        buyButton = GetButton("BuyButton");

        // Success and failure share one handler, so either answer re-enables the button.
        IxdeniaOfferWall.OnOfferwallLoaded += OnOfferwallAnswered;
        IxdeniaOfferWall.OnOfferwallLoadFailed += OnOfferwallAnswered;
        IxdeniaOfferWall.OnConnectionStateChange += UpdateFromConnectionState;
    }

    void OnOfferwallAnswered()
    {
        EnableBuyButton();
        isWaitingToShowOfferwall = false;
    }

    /// <summary>
    /// The offerwall events are static and outlive this panel.
    /// </summary>
    void OnDestroy()
    {
        IxdeniaOfferWall.OnOfferwallLoaded -= OnOfferwallAnswered;
        IxdeniaOfferWall.OnOfferwallLoadFailed -= OnOfferwallAnswered;
        IxdeniaOfferWall.OnConnectionStateChange -= UpdateFromConnectionState;
    }
    protected override void BuyItem()
    {
        DisableBuyButton();
        IxdeniaOfferWall.ShowOfferwall();
        isWaitingToShowOfferwall = true;
    }

    public void OnStoreMenuShow()
    {
        UpdateFromConnectionState();
    }

    void UpdateFromConnectionState()
    {
        if (isWaitingToShowOfferwall) return;

        if (IxdeniaOfferWall.IsConnected())
        {
            EnableBuyButton();
        } else
        {
            // Offline disables the button but keeps its label, unlike a pending request, which
            // shows the ellipsis.
            DisableBuyButton(showEllipsis: false);
        }
    }

    void EnableBuyButton()
    {
        buyButton.interactable = true;
        GetBuyButtonText().text = GetEnabledBuyButtonText();
    }

    void DisableBuyButton(bool showEllipsis = true)
    {
        buyButton.interactable = false;
        if (showEllipsis)
        {
            GetBuyButtonText().text = "...";
        }
    }

    /// <summary>
    /// Only the texts are fetched here; the buy button is looked up in Awake.
    /// </summary>
    public override void FetchComponents()
    {
        FetchTexts();
    }
}
