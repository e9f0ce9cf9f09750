/// <summary>
/// Sends a chosen buy multiplier to the proxy for the weapon currently open in the single
/// bought-weapon panel; reading Value throws when there is no current weapon.
/// </summary>
public class IndividualBuyMultiplierButton : BuyMultiplierButton
{
    protected override void ChangeBuyMultiplier(int multiplier)
    {
        Proxy.instance.ChangeIndividualBuyMultiplier(GetWeaponType(), multiplier);
    }

    private WeaponType GetWeaponType()
    {
        return SingleBoughtWeaponPanel.GetCurrentWeaponType().Value;
    }

}
