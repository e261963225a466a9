/*
 * A held detector that sphere-casts along the holder's view every 20th update and stores whether
 * any living zombie was hit, and the nearest hit distance. OnHUD uses that result. It plays a
 * detector sound at most once per distance/10 seconds. After each sound, it shows a bar that gains
 * one item per 0.05 s up to distance/4 items. At 40 units, for example, the sound repeats every 4
 * s and the bar grows to 10 items.
 */
using System;
using UnityEngine;

public class ItemZombieDetector : ItemOldBlock{
	private bool detected;
	private float closestDistance;
	private float lastSoundTime;
	private GUICompProgressBarDiscret progressBar;

    private int barItems;
    private float lastBarStepTime;

	public ItemZombieDetector()
	{
	}

	public override void Awake()
	{
		base.Awake();
        this.progressBar = new GUICompProgressBarDiscret(20, 0, 0, false, (Texture2D)Resources.Load("Icons/detector", typeof(Texture2D)), (Texture2D)Resources.Load("Icons/detector_empty", typeof(Texture2D)));
	}

	public override RenderCubeType GetFocusType()
	{
        return RenderCubeType.None;
	}

	public override void Update()
	{
		base.Update();
        // The cast runs on every 20th frame; the counter increases on every call.
        if (this.updateCounter++ % 20 == 0)
        {
            bool zombieFound = false;
            Vector3 look = this.entity.GetLook(1f);
            // The ray starts one look vector ahead of the head, with a radius of 5 and a range of
            // 80.
            RaycastHit[] hits = Physics.SphereCastAll(new Ray(this.entity.getHeadPosition() + look, look), 5f, 80f);
            if (hits.Length > 0)
            {
                // The distance is reset only when something was hit; with no hits it keeps its old
                // value, but detected becomes false.
                this.closestDistance = float.MaxValue;
                for (int i = 0; i < hits.Length; i++)
                {
                    RaycastHit raycastHit = hits[i];
                    Transform transform = raycastHit.collider.transform;
                    if (raycastHit.collider.tag.StartsWith("E_BP_"))
                    {
                        // For tags starting with "E_BP_", WorldHelpers.ResolveHitTransform chooses
                        // the transform searched for EntityBase.
                        transform = WorldHelpers.ResolveHitTransform(raycastHit.collider.tag, transform);
                    }
                    EntityBase entityBase = transform.GetComponent<EntityBase>();
                    // A living zombie is detected; the nearest sets the distance.
                    if (entityBase is EntityZombie && !entityBase.IsDead)
                    {
                        zombieFound = true;
                        this.closestDistance = Mathf.Min(this.closestDistance, raycastHit.distance);
                    }
                }
            }
            this.detected = zombieFound;
        }
	}

	public override void OnHUD(int _x, int _y)
	{
        if (this.detected && Time.time - this.lastSoundTime > this.closestDistance / 10f)
        {
            this.gameManager.PlaySoundAtEntity(this.entity.EntityId, EnumAudioClip.Detector, true);
            this.lastSoundTime = Time.time;
            this.lastBarStepTime = 0f;
            this.barItems = 0;
        }
        if (this.detected)
        {
            GUI.Box(new Rect(_x, _y - 45, 112f, 25f), string.Empty);
            this.progressBar.SetItemsFull(this.barItems);
            // The bar stops at (int)(distance / 4), for example 7 items at 30 units. Each sound
            // resets it to zero.
            if (Time.time - this.lastBarStepTime > 0.05f && this.barItems < (int)(this.closestDistance / 4f))
            {
                this.lastBarStepTime = Time.time;
                this.barItems++;
            }
            this.progressBar.SetPosition(_x + 2, _y - 44);
            this.progressBar.OnGUI();
        }
	}
}
