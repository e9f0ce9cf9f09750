/*
 * Store panel for gem packs that fetches only the shared texts.
 */
using UnityEngine;
using UnityEngine.UI;

public class GemPackItemPanel : StoreItemPanel
{

	public GemPackItemPanel()
	{
	}


	public override void FetchComponents()
	{
		FetchTexts();
	}

}
