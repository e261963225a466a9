using UnityEngine;

/// <summary>
/// A grid of the forge window (fuel, input, mold or output): it shows the forge it is bound to.
/// </summary>
public class NGuiInvGridForge : MonoBehaviour
{
	public TileEntityForge tileEntityForge;

	public void SetTileEntityForge(TileEntityForge _te)
	{
		tileEntityForge = _te;
	}
}
