/*
 * Bridges this window to an NGUI creative menu: opening it opens that menu, and closing it saves
 * each group block flagged dirty in the menu's group list and then closes the menu. DrawWindow is
 * empty, so all visible content comes from the NGUI window.
 */
using System.Collections.Generic;
using UnityEngine;
using ICSharpCode.SharpZipLib.GZip;

public class CreativeModeWindow : BaseWindow {
    public static string CreativeModeWindowName = "GUIWindowCreativeMode";
    static Rect dragRect = new Rect(10, 25, 100, 240);
    private GUICompList ccl;
    private List<GroupBlock> groupBlocks = new List<GroupBlock>();
    public CreativeModeWindow(GameManager _gm)
        : base(0, 0, false) {
		this.Bounds = new Rect(this.Bounds.x, 10f, this.Bounds.width, this.Bounds.height);
    }

    public override void DrawWindow(bool _inputActive) {
    }

    void addControls() {
    }

    public override void OnOpen() {
		NGUIWindowManager.Instance.Open (EnumNGUIWindow.CreativeMenu); 
    }

	public override void OnClose ()
	{
		base.OnClose ();


		Transform listGroups = NGUIWindowManager.Instance.GetWindow( EnumNGUIWindow.CreativeMenu ).Find( "ListGroups" );
		if( listGroups != null ) {
			NGuiListItemGroup g = listGroups.GetComponent<NGuiListItemGroup>();
			if( g != null ){
				// Save all the dirty group
				foreach( GroupBlock block in g.groups ){
					// Only groups marked dirty are written, so unchanged groups are not saved
					// again.
					if( block.bDirty ){
						block.SaveToFile();
					}
				}
			}
		}

		NGUIWindowManager.Instance.Close( EnumNGUIWindow.CreativeMenu );
	}
}
