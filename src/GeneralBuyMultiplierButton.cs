/*
 * Multiplier button that sets each newly chosen quantity as the proxy's general buy multiplier.
 */
using UnityEngine;
using UnityEngine.UI;

public class GeneralBuyMultiplierButton : BuyMultiplierButton
{

	public GeneralBuyMultiplierButton()
	{
	}


	protected override void ChangeBuyMultiplier(int multiplier)
	{
		Proxy.instance.ChangeGeneralBuyMultiplier(multiplier);
	}

}
