/*
 * Inventory toolbar with 9 slots on the inventorybottom texture, centred horizontally near the
 * screen bottom. The highlighted slot is the entity's holding item index; drawEntry draws nothing
 * and the drag price is 0.
 */
using UnityEngine;

public class GUICompToolbarInventory : GUICompToolbar, IItemDataDragSource
{
	private LivingEntity entity;

	private GameManager gm;

	public GUICompToolbarInventory(GameManager _gm, LivingEntity _entity)
	: base(9, 0, 0, (Texture2D)Resources.Load("GUI/inventorybottom", typeof(Texture2D)))
	{
		this.entity = _entity;
		this.gm = _gm;
		
		this.rect = new Rect( 
			(( Screen.width - rect.width ) / 2) , 
				Screen.height - Constants.cPosInventoryYSub , rect.width , rect.height );
	}
	
	protected override void drawEntry(int _idx, int _x, int _y)
	{
		
	}
	
	protected override int getSelectedItem()
	{
		return entity.inventory.holdingItemIdx;
	}
	
	public int DragSourceGetPrice(ItemStack _data)
	{	
		return 0;
	}
}
