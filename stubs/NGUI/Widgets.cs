// Stand-in for the NGUI widget plug-in: the widgets keep the values they are given; nothing is
// rendered.
using UnityEngine;

public class UILabel : MonoBehaviour
{
	public string text = string.Empty;
}

public class UIPanel : MonoBehaviour
{
	public float alpha = 1f;
}

public class UISprite : MonoBehaviour
{
	public int depth;
}

public class UITexture : MonoBehaviour
{
	public Material material = new Material((Shader)null);
	public Rect uvRect = new Rect(0f, 0f, 1f, 1f);
}

/// <summary>The root of the widgets: its height in the UI's pixels.</summary>
public class UIRoot : MonoBehaviour
{
	public int manualHeight = 768;
}

public static class NGUITools
{
	/// <summary>A copy of the prefab, a child of the parent at its origin.</summary>
	public static GameObject AddChild(GameObject _parent, GameObject _prefab)
	{
		GameObject go = (GameObject)Object.Instantiate(_prefab);
		go.transform.parent = _parent.transform;
		go.transform.localPosition = Vector3.zero;
		return go;
	}
}
