/*
 * Humanoid entity that uses a biped animation component, sets walking speed 0.079 on Start,
 * selects inventory slot 1 unless it is client-only, and has max health 100.
 */
using UnityEngine;

public class EntityMonster : EntityHumanoid
{
	public EntityMonster() : base()
	{
	}
	
	protected override void Awake()
	{
		base.Awake();
	}
	
	protected override void createGameObjectEntity()
	{
		this.gameObject.AddComponent<GameObjectBipedAnimation>();
		gameObjectEntity = base.GetComponent<GameObjectBipedAnimation>();
	}
	
	protected override void Start()
	{
		base.Start();
		gameObjectEntity.SetWalkingSpeed(0.079f);
		if(IsClientOnly)
			return;
		
		inventory.SetHoldingItemIdx(1);
	}
	
	public override void OnUpdate()
	{
		base.OnUpdate();
	}
	
	public override int GetMaxHealth()
	{
		return 100;
	}
}
