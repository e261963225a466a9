/*
 * Heavier, slower EntityZombie01 variant: after the parent's Awake it sets approach speed 0.3,
 * wander speed 0.08 and max health 100, and reports weight 5. It builds its own colliders on the
 * Bip01 skeleton: trigger spheres on both Finger0 bones, a capsule on the pelvis and a sphere on
 * the head. createHandColliders reads bodyParts["Bip001 Pelvis"], so that entry must already be
 * filled.
 */
using UnityEngine;

public class EntityFatZombie01 : EntityZombie01{
	
	public EntityFatZombie01() : base()
	{
		
	}
	
	protected override void Awake()
	{
		base.Awake();
		this.speedApproach = 0.3f;
		this.speedWander = 0.08f;
		this.maxHealth = 100;
	}
	
	protected override void createHandColliders()
	{	
		Transform hand = this.bodyParts["Bip001 Pelvis"].Find("Bip01 Spine/Bip01 Spine1/Bip01 Neck/Bip01 R Clavicle/Bip01 R UpperArm/Bip01 R Forearm/Bip01 R Hand/Bip01 R Finger0");
		SphereCollider handCollider = hand.gameObject.AddComponent<SphereCollider>();
		handCollider.radius = 0.1f;
		handCollider.isTrigger = true;
		// As triggers, the hand spheres report overlaps without blocking movement.
		handCollider.center = new Vector3(-0.1f, 0.00f, 0.0f);

		hand = this.bodyParts["Bip001 Pelvis"].Find("Bip01 Spine/Bip01 Spine1/Bip01 Neck/Bip01 L Clavicle/Bip01 L UpperArm/Bip01 L Forearm/Bip01 L Hand/Bip01 L Finger0");
		handCollider = hand.gameObject.AddComponent<SphereCollider>();
		handCollider.radius = 0.1f;
		handCollider.isTrigger = true;
		handCollider.center = new Vector3(-0.1f, 0.00f, 0.0f);
		
	}
	
	protected override void createBodyColliders()
	{
		// The pelvis is looked up again under bodyParts["Bip001"], and the head is stored under
		// the key "head" rather than "Bip001 Head".
		this.bodyParts["Bip001 Pelvis"] = this.bodyParts["Bip001"].Find("Bip01 Pelvis");
		this.bodyParts["Bip001 Pelvis"].gameObject.AddComponent<CapsuleCollider>();
		CapsuleCollider pelvisCollider = this.bodyParts["Bip001 Pelvis"].gameObject.GetComponent<CapsuleCollider>();
		pelvisCollider.radius = 0.15f;
		pelvisCollider.height = 0.4f;
		pelvisCollider.center = new Vector3(-0.03f, 0.0f, 0.00f);
		pelvisCollider.direction = 0; //x-axis
		
		// The tags tell the body collider (E_BP_Body) from the head collider (E_BP_Head).
		pelvisCollider.tag = "E_BP_Body";
		
		// Each collider object gets a RootTransformReference to this entity's root, so code
		// holding only the collider can reach the entity.
		this.bodyParts["Bip001 Pelvis"].gameObject.AddComponent<RootTransformReference>();
		this.bodyParts["Bip001 Pelvis"].gameObject.GetComponent<RootTransformReference>().RootTransform = this.transform;
		
		Transform headTransform = this.bodyParts["Bip001 Pelvis"].Find("Bip01 Spine/Bip01 Spine1/Bip01 Neck/Bip01 Head");
		this.bodyParts["head"] = headTransform;
		headTransform.gameObject.AddComponent<SphereCollider>();
		SphereCollider sc = headTransform.gameObject.GetComponent<SphereCollider>();
		sc.radius = 0.05f;
		sc.center = new Vector3(-0.05f, 0.0f, 0.0f);
		sc.tag = "E_BP_Head";
		
		headTransform.gameObject.AddComponent<RootTransformReference>();
		headTransform.gameObject.GetComponent<RootTransformReference>().RootTransform = this.transform;
		
	}
	
	public override float GetWeight()
	{
		return 5.0f;
	}
}
