/// <summary>
/// Holds a jump request until ApplyJump copies it to the entity once and clears it.
/// </summary>
public class JumpHelper
{
	private LivingEntity entity;
	private bool isJumping;

	public JumpHelper(LivingEntity _entityAlive)
	{
		isJumping = false;
		entity = _entityAlive;
	}

	public void SetJumping()
	{
		isJumping = true;
	}

	public void ApplyJump()
	{
		entity.Jumping = isJumping;
		isJumping = false;
	}
}
