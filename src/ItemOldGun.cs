/*
 * Runs a magazine-fed gun held by an entity. A shot passes a reload and rate check, needs ammo,
 * shows muzzle effects, broadcasts them to other clients, then releases a projectile and adds
 * recoil. The magazine count lives in the held item's stack count. A reload spends one ammo item
 * at once and refills the whole magazine when a countdown in Update reaches zero. When
 * createShotWhenShooting is false, the next projectile is prepared ahead of time, after a reload
 * or after a shot's cooldown; otherwise SpawnShot creates it on demand.
 */
using System;
using UnityEngine;

public class ItemOldGun : ItemOld
{
    public Transform                    prefabShot;
    public Texture2D                    gunScope;

	Transform							shot;
    public EnumAudioClip				audioGunEmpty;
    public EnumAudioClip				audioReloading;
    public EnumAudioClip				audioGunFire;
    public bool                         aimingPossible = true;   // Set to false, if aiming is prohibited
    public float                        minimumShotTimeout = 0.25f; // is it allowed to shoot more than one shot per second
    public int                          bulletsPerMagazine = 8;
    public float                        shotDistance = 20.0f; // distance that the bullet can fly
    public float                        maxDamagePerShot = 20.0f; // What's the maximum damage one shot can deal.
    public bool                         createShotWhenShooting = true; // Should a shot be created what the player shoots, default = true
    public int                          velocity = 80;
    public float                        reloadingTime = 2.5f; // in seconds
    public float                        kickbackForceFactor = 0.1f;
    public int                          fieldOfView = 60;
    public Vector3                      aimingAreaAdd = Vector3.zero;
    private float                       reloadingTimeElapsed;
    private float                       minShotTimeElapsed;
    private float                       lastFireTime;
    private Transform                   transStart;
    private Transform                   transEnd;
    private Transform                   gunContainer;
    private Transform                   gunTrans;
    public string                       weaponTextureName;
    private Transform                   transNozzelFlash_Local;
	private Transform					transNozzelSmoke_Local;
    private GUICompProgressBarDiscret   guiComp_Ammo;
    /// <summary>
    /// Each shot instantiates a fresh copy of the flash and smoke objects and hands it to these
    /// updaters. UpdateNozzleParticlesPosAndRot keeps those copies on the nozzle.
    /// </summary>
    private ParticleSystemUpdater psuNozzlFlash = new ParticleSystemUpdater();
    private ParticleSystemUpdater psuNozzlSmoke = new ParticleSystemUpdater();
    public GunAimingType gunAimingType;

    private ItemValue ammoType;

    public ItemOldGun()
    {
    }

    public override void Awake()
    {
        base.Awake();
        // Scope, Start, End and Gun must exist as children; if one is missing, Find returns null
        // and the .transform access throws. The nozzle objects are looked up only off dedicated
        // servers and stay null there, which ShowGunFire and UpdateNozzleParticlesPosAndRot check
        // for.
        gunContainer = base.transform.Find("Scope").transform;
        transStart = base.transform.Find("Start").transform;
        transEnd = base.transform.Find("End").transform;
        gunTrans = base.transform.Find("Gun").transform.GetChild(0);
        if (!GameManager.IsDedicatedServer)
        {
            transNozzelFlash_Local = base.transform.Find("NozzleFlash");
			transNozzelSmoke_Local = base.transform.Find("NozzleSmoke");
        }
		//Ammo dispay
		Texture2D guiCTexture = (Texture2D)Resources.Load("Icons/bullet_" + weaponTextureName + "_full", typeof(Texture2D));
		Texture2D guiCTextureEmpty = (Texture2D)Resources.Load("Icons/bullet_" + weaponTextureName + "_empty", typeof(Texture2D));
		// The ammo bar has one slot per round in the magazine, drawn with the full or empty bullet
		// icon named after weaponTextureName.
		guiComp_Ammo = new GUICompProgressBarDiscret(bulletsPerMagazine, 0, 0, true, guiCTexture, guiCTextureEmpty);
		
        // Each animation clip is optional. All of them play once, with the automatic reload clip
        // at double speed and the manual one at 0.7.
        if (gunTrans.animation["default"] != null)
        {
            gunTrans.animation["default"].wrapMode = WrapMode.Once;
        }
        if (gunTrans.animation["reload"] != null)
        {
            gunTrans.animation["reload"].wrapMode = WrapMode.Once;
            gunTrans.animation["reload"].speed = 2.0f;
        }
        if (gunTrans.animation["reload_manual"] != null)
		{
			gunTrans.animation["reload_manual"].wrapMode = WrapMode.Once;
			gunTrans.animation["reload_manual"].speed = 0.7f;
		}

        SkinnedMeshCombiner.CombineMeshes(gunTrans);
    }

    public override void Start()
    {
        // The gun item's Ammo property names the item a reload takes.
        ammoType = ItemBase.GetItem(ItemBase.itemsList[data.itemValue.type].Properties.Values["Ammo"]);
        if (gunTrans.animation["default"] != null)
        {
            gunTrans.animation.CrossFade("default");
        }
    }

    public override void Update()
    {
        base.Update();
        // Both countdowns run in seconds of frame time. Example: a reloadingTime of 2.5 at 60
        // frames per second ends after about 150 frames. At that point the magazine is set
        // straight to bulletsPerMagazine, whatever was left in it.
        if (reloadingTimeElapsed > 0.0f)
        {
            reloadingTimeElapsed -= Time.deltaTime;
            if (reloadingTimeElapsed <= 0.0f)
            {
                ammo = bulletsPerMagazine; // Reloading complete
                if (!createShotWhenShooting)
                {
                    createNewShot();
                }
                entity.OnReloadEnd();
            }
        }
        // This cooldown is started by SpawnShot in pre-made-shot mode; when it expires, the next
        // projectile is loaded.
        if (minShotTimeElapsed > 0.0f)
        {
            minShotTimeElapsed -= Time.deltaTime;
            if (minShotTimeElapsed <= 0.0f && !createShotWhenShooting)
            {
                createNewShot();
            }
        }
    }

    public int ammo
    {
        set
        {
            // The magazine shares the item's count through a byte cast, so values above 255 wrap.
            data.count = (byte)value;
        }
        get
        {
            return data.count;
        }
    }

    public Transform GetScope()
    {
        return gunContainer;
    }

    public Transform GetNozzelFlash()
    {
        return transNozzelFlash_Local;
    }

	public Transform GetNozzelSmoke()
	{
		return transNozzelSmoke_Local;
	}
	
	public int GetAmmo()
    {
        return ammo;
    }

    public int GetFieldOfView()
    {
        return fieldOfView;
    }

    public bool CanReload(Inventory _inv)
    {
        // A reload needs no reload in progress, a magazine below full, and at least one ammo item
        // in the given inventory. A full magazine of 8 with 20 ammo items still returns false.
        if (reloadingTimeElapsed <= 0.0f && ammo < bulletsPerMagazine && _inv.GetItemCount(ammoType) > 0)
        {
            return true;
        }
        return false;
    }

    private bool allowedToShoot(out Vector3 _direction, out Vector3 _start)
    {
		// Both outputs are zeroed so every early return leaves them defined.
		_direction = _start = Vector3.zero;

        if (reloadingTimeElapsed > 0.0f) // cancel shot if reloading
        {
            return false;
        }
        // lastFireTime is set before the ammo check, so clicks on an empty gun are throttled too.
        // Example with 0.25: a shot at 1.0 s blocks the trigger until 1.25 s.
        if (Time.time - lastFireTime < minimumShotTimeout) // cancel shot if last shot was too quick
        {
            return false;
        }
        lastFireTime = Time.time;

        if (ammo > 0)
        {
            // When aiming, or when the gun cannot aim, the shot goes along the barrel from End
            // toward Start. Hip fire follows the entity's look direction; for a first-person
            // player, the start comes from GetShotStartPositionRandom with 0.2.
            if (entity.AimingGun || !aimingPossible)
            {
                Vector3 forward = transStart.position - transEnd.position;
                _direction = forward.normalized;
                _start = transEnd.position;
            }
            else
            {
                _direction = entity.GetLook(1f);
                _start = transEnd.position;
                if (entity is EntityPlayerMP  && ((EntityPlayerMP)entity).bFirstPersonView)
                {
                    _start = ((EntityPlayerMP)entity).GetShotStartPositionRandom(0.2f);
                }
            }

            ShowGunFire();
            // The effects play locally, and the same method is invoked by name on the other
            // clients with this entity's id.
            gameManager.GetRPCNetworkView().RPC("ShowGunFire", RPCMode.Others, entity.EntityId);

            // This check runs while one round remains, before SpawnShot spends it. The last shot
            // therefore fires and the reload starts in the same trigger pull.
            if (ammo == 1 && CanReload(entity.inventory)) // autoreload
            {
                ReloadGun();
                gameManager.GetRPCNetworkView().RPC("ReloadGun", RPCMode.Others, entity.EntityId);
            }
            return true;
        }

        if (reloadingTimeElapsed <= 0.0f)
        {
            gameManager.PlaySoundAtEntity(entity.EntityId, audioGunEmpty, false);
        }
        return false;
    }

    public void ShowGunFire()
    {
        if (transNozzelFlash_Local != null)
        {
            Transform obj = Transform.Instantiate(transNozzelFlash_Local, Vector3.zero, Quaternion.identity) as Transform;
            psuNozzlFlash.Add(obj, false);
        }
		if (transNozzelSmoke_Local != null)
		{
			// The smoke tint is half the light level at the nozzle's block, with a fixed alpha of
			// 0.08. It is set on the template before instantiating, so the new copy starts with
			// it.
			float lightBrightness = gameManager.World.GetLightBrightness(World.worldToBlockPos(transNozzelSmoke_Local.position)) / 2.0f;
			transNozzelSmoke_Local.particleSystem.renderer.material.SetColor("_TintColor", new Color(lightBrightness, lightBrightness, lightBrightness, 0.08f));
			Transform obj = Transform.Instantiate(transNozzelSmoke_Local, Vector3.zero, Quaternion.identity) as Transform;
			psuNozzlSmoke.Add(obj, false);
		}
    }

    public Transform SpawnShot(LivingEntity _shootingEntity, Vector3 _position, Vector3 _direction)
    {
        if (!GameManager.IsDedicatedServer)
        {
            gameManager.PlaySoundAtEntity(entity.EntityId, audioGunFire, true);
        }

        // ammo is lowered with no floor. ExecuteAction only reaches this after allowedToShoot has
        // required ammo above zero.
        ammo--;
        entity.OnFired();
        if (prefabShot != null && shot == null)
        {
            createNewShot();
        }

        // The automatic reload animation plays after each shot unless the manual reload clip is
        // currently running.
        if (gunTrans.animation["reload"] != null && (gunTrans.animation["reload_manual"] == null || !gunTrans.animation["reload_manual"].enabled))
        {
            gunTrans.animation.CrossFade("reload", 0f);
        }

        if (shot != null)
        {
            // The projectile is detached from End, placed at the shot start, given direction,
            // velocity and the shooter's id, and then armed.
            shot.transform.parent = null;
            shot.transform.position = _position;
            Shot sht = shot.GetComponent<Shot>();
            sht.Direction = _direction;
            sht.Velocity = GetShotVelocity();
            sht.EntityIdxSource = _shootingEntity.EntityId;
            sht.SetArmed();
        }

        // The field is emptied so the next shot needs a new projectile. The fired one is returned,
        // or null when no shot prefab is set.
        Transform oldShot = shot;
        shot = null;
        // In pre-made mode, the next projectile is prepared when the cooldown ends in Update, but
        // only while rounds remain; for an empty magazine, reload completion prepares it instead.
        if (!createShotWhenShooting && ammo > 0)
        {
            minShotTimeElapsed = minimumShotTimeout;
        }

        return oldShot;
    }

    public void ReloadGun()
    {
        // Starts the countdown that Update watches and removes one ammo item from the inventory
        // straight away. The magazine itself is refilled only when the countdown ends.
        reloadingTimeElapsed = reloadingTime;

        if (!GameManager.IsDedicatedServer)
        {
            gameManager.PlaySoundAtEntity(entity.EntityId, audioReloading, true);
        }

        // If a manual reload clip exists, the automatic clip is disabled, the manual one plays,
        // and the default pose is queued after it.
        if (gunTrans.animation["reload_manual"] != null)
        {
            if (gunTrans.animation["reload"] != null)
            {
                gunTrans.animation["reload"].enabled = false;
            }
            gunTrans.animation.CrossFade("reload_manual");
            gunTrans.animation.PlayQueued("default");
        }

        entity.inventory.DecItem(ammoType, 1);

        entity.OnReloadStart();
    }

    private void createNewShot()
    {
        if (prefabShot != null)
        {
            // The projectile waits at the End transform, with zero local offset and rotation,
            // until SpawnShot releases it.
            shot = Transform.Instantiate(prefabShot, Vector3.zero, Quaternion.identity) as Transform;
            shot.parent = transEnd.transform;
            shot.localPosition = Vector3.zero;
            shot.localEulerAngles = Vector3.zero;
        }
    }

    public int GetShotVelocity()
    {
        return velocity;
    }

    public float GetShotMaxDamage()
    {
        return maxDamagePerShot;
    }
	
	public Vector3 GetKickbackForce(Vector3 _shotDirection)
    {
        // Recoil points against the shot direction, skewed by a random 0.1 to 0.4 on x and z, then
        // scaled. Example: direction (0, 0, 1), random values 0.2 and 0.3, and factor 0.1 give
        // (-0.02, 0, -0.13).
        _shotDirection = -(_shotDirection + new Vector3(UnityEngine.Random.Range(0.1f, 0.4f), 0.0f, UnityEngine.Random.Range(0.1f, 0.4f)));
        _shotDirection *= kickbackForceFactor;
        return _shotDirection;
    }
	
    public override void ExecuteAction()
    {
        Vector3 dirShoot, startShoot;
        if (this.allowedToShoot(out dirShoot, out startShoot))
        {
            SpawnShot(entity, startShoot, dirShoot);
            Vector3 kickback = GetKickbackForce(dirShoot);
            // Aiming damps the added recoil to 0.2 of the kickback, and hip fire to 0.5. These
            // amounts add to the recoil the entity already has.
            entity.recoilX += kickback.x * (entity.AimingGun? 0.2f: 0.5f);
            entity.recoilY += kickback.y * (entity.AimingGun? 0.2f: 0.5f);
            entity.recoilZ += kickback.z * (entity.AimingGun? 0.2f: 0.5f);
        }
    }

    public override void OnHUD(int _x, int _y)
    {
        // On repaint while aiming, the screen is blacked out around a centred scope texture using
        // four rectangles. Example: a 1920x1080 screen and a 512x512 scope give left 704 and top
        // 284.
        if (gunScope != null && entity.AimingGun && Event.current.type.Equals(EventType.Repaint))
        {
            int scopeLeft = (Screen.width - gunScope.width) / 2;
            int scopeTop = (Screen.height - gunScope.height) / 2;
            GUIHelper.DrawFilledRect(new Rect(0, 0, Screen.width, scopeTop), Color.black, false, Color.black);
            GUIHelper.DrawFilledRect(new Rect(0, 0, scopeLeft, Screen.height), Color.black, false, Color.black);
            GUIHelper.DrawFilledRect(new Rect(scopeLeft + gunScope.width, 0, Screen.width, scopeTop + gunScope.height), Color.black, false, Color.black);
            GUIHelper.DrawFilledRect(new Rect(0, scopeTop + gunScope.height, Screen.width, Screen.height), Color.black, false, Color.black);
            Graphics.DrawTexture(new Rect(scopeLeft, scopeTop, gunScope.width, gunScope.height), gunScope);
        }
        // The ammo bar is drawn 15 pixels plus its own height above the given y, showing the
        // current magazine count.
        guiComp_Ammo.SetPosition(_x, (int)(_y - guiComp_Ammo.rect.height - 15));
        guiComp_Ammo.SetItemsFull(GetAmmo());
        guiComp_Ammo.OnGUI();
    }

    public override void ExecuteAlternativeActionReleased()
    {
        // Aiming toggles on release, and never during a reload or on a gun that cannot aim.
        if (aimingPossible && reloadingTimeElapsed <= 0.0f)
        {
            entity.AimingGun = !entity.AimingGun;
        }
    }
    public override void StopHolding()
    {
    }

    public override bool isGun()
    {
        return true;
    }

    public void UpdateNozzleParticlesPosAndRot()
    {
        // Moves the live flash and smoke copies to the nozzle's current position and rotation. On
        // dedicated servers the nozzles are null, so nothing moves there.
        if (transNozzelFlash_Local != null)
        {
            psuNozzlFlash.Update(transNozzelFlash_Local.position, transNozzelFlash_Local.rotation);
        }
        if (transNozzelSmoke_Local != null)
        {
            psuNozzlSmoke.Update(transNozzelSmoke_Local.position, transNozzelSmoke_Local.rotation);
        }
    }
}
