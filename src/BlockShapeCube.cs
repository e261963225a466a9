using UnityEngine;

/// <summary>
/// The full cube: every face drawn and solid, one unit box as its bounds.
/// </summary>
public class BlockShapeCube : BlockPath
{
	/// <summary>
	/// The eight corners: 0-3 run around the face at z 0 from the origin up and across, 4-7 the
	/// same at z 1.
	/// </summary>
	public static Vector3[] Cube = new Vector3[]
	{
		new Vector3(0f, 0f, 0f),
		new Vector3(0f, 1f, 0f),
		new Vector3(1f, 1f, 0f),
		new Vector3(1f, 0f, 0f),
		new Vector3(0f, 0f, 1f),
		new Vector3(0f, 1f, 1f),
		new Vector3(1f, 1f, 1f),
		new Vector3(1f, 0f, 1f)
	};
}
