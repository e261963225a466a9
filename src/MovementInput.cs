/// <summary>
/// What the player's controls ask for this frame: walking, running, jumping and crouching, and
/// where the player and the third person camera look.
/// </summary>
public class MovementInput
{
	public float moveForward;

	public float moveStrafe;

	public bool running;

	public bool jump;

	public bool down;

	public float rotationX;

	public float rotationY;

	public float cameraRotationX;

	public float cameraRotationY;

	public float cameraDistance = EntityPlayerMP.DEFAULT_CAMERA_TPV_DISTANCE;

	public bool bFreeCameraMove;

	public bool IsMoving()
	{
		return moveForward != 0f || moveStrafe != 0f;
	}
}
