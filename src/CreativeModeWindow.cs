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
		// Only y is forced to 10; x and size keep whatever the base constructor set.
		this.windowRect = new Rect(this.windowRect.x, 10f, this.windowRect.width, this.windowRect.height);
    }

    public override void Draw(bool _inputActive) {
    }

    void addControls() {
    }

    public override void Open() {
		NGUIWindowManager.Instance.Open (EnumNGUIWindow.CreativeMenu); 
    }

	public override void SaveAndClose ()
	{
		base.SaveAndClose ();


		// Dirty groups are read from the NGUI menu before it closes, while "ListGroups" can still
		// be found.
		Transform listGroups = NGUIWindowManager.Instance.GetWindow( EnumNGUIWindow.CreativeMenu ).Find( "ListGroups" );
		if( listGroups != null ) {
			NGuiListItemGroup g = listGroups.GetComponent<NGuiListItemGroup>();
			if( g != null ){
				// Save all the dirty group
				foreach( GroupBlock block in g.groups ){
					// Only modified groups are written, leaving untouched ones alone on disk.
					if( block.bDirty ){
						block.SaveToFile();
					}
				}
			}
		}

		NGUIWindowManager.Instance.Close( EnumNGUIWindow.CreativeMenu );
	}
}
