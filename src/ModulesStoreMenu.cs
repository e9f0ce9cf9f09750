/*
 * The module store list. Each item panel shows the shared moduleSprite, and an extra empty panel
 * is kept as the last child of the scroll content.
 */
using UnityEngine;

public class ModulesStoreMenu : StoreMenu {
	
	public static ModulesStoreMenu instance;

    public Sprite moduleSprite;
    
    private Transform emptyPanelTransform;

    private void Start() {
	    // MoveEmptyPanelDown goes through Invoke with zero delay rather than being called directly
	    // in Start.
	    Invoke(MoveEmptyPanelDown, 0f);
    }
    
    private void AddEmptyPanel() {
	    // It is created without a parent, then attached with worldPositionStays false so it keeps
	    // its local layout values.
	    emptyPanelTransform = InstantiateFromPrefab("EmptyItemPanel", null).transform;
	    emptyPanelTransform.SetParent(GetScrollContentTransform(), false);
    }

    public override StoreItemPanel ShowItem(StoreItem item) {
	    StoreItemPanel panel = base.ShowItem(item);
	    panel.SetImageSprite(moduleSprite);
	    return panel;
    }
            
    /// <summary>
    /// The empty panel is created on first use, and every call moves it back to the end.
    /// </summary>
    public void MoveEmptyPanelDown() {
	    if (emptyPanelTransform == null) {
		    AddEmptyPanel();
	    }
	    emptyPanelTransform.SetAsLastSibling();
    }
    
    public void UpdateItemPrice(StoreItem item) {
	    // The price is written only to the first panel.
	    GetPanels()[0].SetInfo(item);
    }

}
