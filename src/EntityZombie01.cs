/*
 * EntityZombie02 variant with approach speed 0.4, wander speed 0.08 and max health 60, a shorter
 * skeleton path and larger colliders. Its head path has two spine bones where EntityZombie02 uses
 * four. It does not set skinnedMesh, which ChangeSkinIndex needs before it swaps a texture.
 */
using UnityEngine;

public class EntityZombie01 : EntityZombie02 {
	public EntityZombie01() : base()
	{}

	protected override void Awake()
	{
		base.Awake();
		
		this.speedApproach = 0.4f;
		this.speedWander = 0.08f;
		this.maxHealth = 60;
	}
	
	//EntityZombie01
	protected override void assignBodyParts(string _modelName)
	{
		// Each lookup runs only if the one before found a transform, so a missing model or bone
		// leaves the later bodyParts entries unfilled.
		Transform modelTransformT = this.modelTransform.Find(_modelName);
		if(modelTransformT)
			this.bodyParts["Bip001"] = modelTransformT.Find("Bip01");
		if(this.bodyParts["Bip001"])
			this.bodyParts["Bip001 Pelvis"] = this.bodyParts["Bip001"].Find("Bip01 Pelvis");
		if(this.bodyParts["Bip001 Pelvis"])
			this.bodyParts["Bip001 Head"] = this.bodyParts["Bip001 Pelvis"].Find("Bip01 Spine/Bip01 Spine1/Bip01 Neck/Bip01 Head");
	}
	
	protected override void createGameObjectEntity()
	{
		gameObjectEntity = this.gameObject.AddComponent<GameObjectBipedAnimationNew>();
	}

	
	protected override void createBodyColliders()
	{
		// Radius 0.1 and height 0.3, against 0.002 and 0.008 in EntityZombie02.
		this.bodyParts["Bip001 Pelvis"].gameObject.AddComponent<CapsuleCollider>();
		CapsuleCollider pelvisCollider = this.bodyParts["Bip001 Pelvis"].gameObject.GetComponent<CapsuleCollider>();
		pelvisCollider.radius = 0.1f;
		pelvisCollider.height = 0.3f;
		pelvisCollider.center = new Vector3(-0.05f, 0.0f, 0.00f);
		pelvisCollider.direction = 0; //x-axis
		
		pelvisCollider.tag = "E_BP_Body";
		
		this.bodyParts["Bip001 Pelvis"].gameObject.AddComponent<RootTransformReference>();
		this.bodyParts["Bip001 Pelvis"].gameObject.GetComponent<RootTransformReference>().RootTransform = this.transform;
		
		this.bodyParts["Bip001 Head"].gameObject.AddComponent<SphereCollider>();
		SphereCollider sc = this.bodyParts["Bip001 Head"].gameObject.GetComponent<SphereCollider>();
		sc.radius = 0.05f;
		sc.center = new Vector3(-0.05f, 0.0f, 0.0f);
		sc.tag = "E_BP_Head";
		
		this.bodyParts["Bip001 Head"].gameObject.AddComponent<RootTransformReference>();
		this.bodyParts["Bip001 Head"].gameObject.GetComponent<RootTransformReference>().RootTransform = this.transform;
		
	}
	
	protected override bool hasRagdoll()
	{
		return false;
	}
}
