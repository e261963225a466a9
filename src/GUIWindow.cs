/// <summary>
/// A window known by its id.
/// </summary>
public class GUIWindow : BaseWindow
{
	public string ID;

	public GUIWindow(string _id, int _w, int _h, bool _bDrawBackground) : base(_w, _h, _bDrawBackground)
	{
		ID = _id;
	}

	public GUIWindow(string _id, UnityEngine.Rect _rect, bool _bDrawBackground) : base(_rect, _bDrawBackground)
	{
		ID = _id;
	}
}
