/// <summary>
/// Which faces of the focus cube RenderCube draws: one face, or the full block seen from
/// outside, inside or both.
/// </summary>
public enum RenderCubeType
{
	None,
	FaceTop,
	FaceBottom,
	FaceN,
	FaceS,
	FaceE,
	FaceW,
	FullBlockOuterSides,
	FullBlockInnerSides,
	FullBlockBothSides
}
