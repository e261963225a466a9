/// <summary>
/// How hard the camera shakes when the held item fires.
/// </summary>
public enum EnumCameraShake
{
	None,
	Tiny,
	Small,
	Big
}
