/// <summary>
/// Buy button handler for a main weapon not yet owned: with a free slot it asks the proxy to start
/// creating the weapon if affordable, otherwise it shows a notice.
/// </summary>
public class MainUnboughtWeaponPanel : UnboughtWeaponPanel
{
    public override void Init()
    {
        base.Init();
        AddButtonClickListener("BuyButton", (() =>
        {
            // The slot check comes first, so no creation starts and the tutorial is not advanced
            // when every slot is full.
            if (Proxy.instance.IsThereAnyEmptyWeaponSlot())
            {
                Proxy.instance.SelectWeaponForCreationIfEnoughMoney(GetWeaponType());
                FirstTutorial.instance.OnUnboughtWeaponTap();
            }
            else
            {
                NotificationMenu.instance.SetText(Localization.GetText("NO_EMPTY_SLOTS", true));
                NotificationMenu.instance.ShowWithDarkOutside();
            }
        }));
    }

}
