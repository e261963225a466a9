/// <summary>
/// A place items can be dragged from, such as the toolbelt, and what they are worth there.
/// </summary>
public interface IItemDataDragSource
{
	int DragSourceGetPrice(ItemStack _data);
}
