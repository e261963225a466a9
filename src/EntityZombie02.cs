/*
 * Zombie entity that finds its Bip01 skeleton and MT_Zombie mesh by fixed bone paths, attaches
 * tagged pelvis and head colliders, and uses GameObjectBipedAnimationNew. The bodyParts entries
 * filled by assignBodyParts are later read by createBodyColliders, getHeadPosition and
 * getBellyPosition. Movement is dropped while attacking, and small forward input is cleared each
 * update. Skins are textures from a TextureContainer on the same object, counted from 1.
 */
using UnityEngine;

public class EntityZombie02 : EntityZombie {
	protected Transform skinnedMesh;
	
	public EntityZombie02() : base()
	{}

	protected override void Awake()
	{
		base.Awake();
		
		this.jumpMotionYValue = 0.5f;
		this.bShowRedFlashWhenHit = false;
	}
	
	
	//EntityZombie02
	protected override void assignBodyParts(string _modelName)
	{
		Transform modelTransformT = this.modelTransform.Find(_modelName);
		if(modelTransformT)
			this.bodyParts["Bip001"] = modelTransformT.Find("Bip01");
		if(this.bodyParts["Bip001"])
		{
			// skinnedMesh is set only when the Bip01 bone exists.
			this.skinnedMesh = this.bodyParts["Bip001"].Find("MT_Zombie");
			this.bodyParts["Bip001 Pelvis"] = this.bodyParts["Bip001"].Find("Bip01 Pelvis");
		}
		if(this.bodyParts["Bip001 Pelvis"])
			this.bodyParts["Bip001 Head"] = this.bodyParts["Bip001 Pelvis"].Find("Bip01 Spine/Bip01 Spine1/Bip01 Spine2/Bip01 Spine3/Bip01 Neck/Bip01 Head");
	}
	
	protected override void createBodyColliders()
	{
		this.bodyParts["Bip001 Pelvis"].gameObject.AddComponent<CapsuleCollider>();
		CapsuleCollider pelvisCollider = this.bodyParts["Bip001 Pelvis"].gameObject.GetComponent<CapsuleCollider>();
		pelvisCollider.radius = 0.002f;
		pelvisCollider.height = 0.008f;
		pelvisCollider.center = new Vector3(-0.002f, 0.0f, 0.00f);
		pelvisCollider.direction = 0; //x-axis
		
		pelvisCollider.tag = "E_BP_Body";
		
		this.bodyParts["Bip001 Pelvis"].gameObject.AddComponent<RootTransformReference>();
		this.bodyParts["Bip001 Pelvis"].gameObject.GetComponent<RootTransformReference>().RootTransform = this.transform;
		
		this.bodyParts["Bip001 Head"].gameObject.AddComponent<SphereCollider>();
		SphereCollider sc = this.bodyParts["Bip001 Head"].gameObject.GetComponent<SphereCollider>();
		sc.radius = 0.0012f;
		sc.center = new Vector3(-0.001f, 0.0f, 0.0f);
		sc.tag = "E_BP_Head";
		
		this.bodyParts["Bip001 Head"].gameObject.AddComponent<RootTransformReference>();
		this.bodyParts["Bip001 Head"].gameObject.GetComponent<RootTransformReference>().RootTransform = this.transform;
		
	}
	
	protected override void createGameObjectEntity()
	{
		gameObjectEntity = this.gameObject.AddComponent<GameObjectBipedAnimationNew>();
	}
	
	protected override void moveFree( float _mStrafe, float _mForward, float _factor )
	{
		// While attackingTime is above zero the move request is dropped, so the entity stays in
		// place during an attack.
		if(attackingTime > 0)
			return;
		
		base.moveFree(_mStrafe, _mForward, _factor);
	}
	
	public override void OnUpdate()
	{
		base.OnUpdate();
		// Forward input under 0.05 in magnitude is cleared after the base update; e.g. 0.03
		// becomes 0 while -0.06 stays.
		if(Mathf.Abs(this.moveForward) < 0.05f)
			this.moveForward = 0.0f;
	}
	
	public override Vector3 getHeadPosition()
	{
		return bodyParts["Bip001 Head"].position;
	}
	public override Vector3 getBellyPosition()
	{
		return bodyParts["Bip001 Pelvis"].position;
	}
	
	public override void ChangeSkinIndex(int _idx)
	{
		base.ChangeSkinIndex(_idx);
		
		TextureContainer container = this.transform.gameObject.GetComponent<TextureContainer>();
		// Index 0 leaves the texture as is; index n uses textures[n-1], so index 1 picks
		// textures[0]. Without a container or mesh nothing changes.
		if(container != null && _idx > 0 && this.skinnedMesh != null)
		{
			this.skinnedMesh.renderer.material.mainTexture = container.textures[_idx-1];
		}
	}
	
	public override int GetMaxSkinIndex()
	{
		TextureContainer container = this.transform.gameObject.GetComponent<TextureContainer>();
		if(container != null)
		{	
			// The highest skin index equals the texture count, since skin n maps to textures[n-1].
			return container.textures.Length;
		}
		
		return 0;
	}
	
	protected override bool hasRagdoll()
	{
		return false;
	}
}
