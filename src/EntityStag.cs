/// <summary>
/// A stag: a four-legged animal, drawn by its Animator through AvatarQuadController.
/// </summary>
public class EntityStag : EntityAnimal
{
	protected override void createGameObjectEntity()
	{
		gameObjectEntity = gameObject.AddComponent<AvatarQuadController>();
	}
}
