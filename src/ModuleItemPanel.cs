/*
 * A store item panel whose component setup fetches only its texts.
 */
using UnityEngine;

public class ModuleItemPanel : StoreItemPanel {

	public override void FetchComponents() {
		FetchTexts();
	}
}
