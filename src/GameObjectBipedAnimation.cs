using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Draws a two-legged entity: the model under Graphics/Model with its Animation plays idle, walk,
/// attack, use, fire, reload, jump, hit and death clips; the head and upper arm bones turn by the
/// angles the entity sets each frame.
/// </summary>
public class GameObjectBipedAnimation : MonoBehaviour, IGameObjectEntity
{
	protected LivingEntity entity;

	protected Transform modelRoot;

	protected Transform model;

	protected Animation anim;

	protected AudioManager audioManager;

	protected float walkingSpeed = 1f;

	protected float headPitch;

	protected float headYaw;

	protected float rightArmAngle;

	protected float leftArmAngle;

	protected bool bAiming;

	protected bool bCrouching;

	protected bool bVisible = true;

	protected bool bAlwaysWalk;

	protected bool bFPV;

	protected int walkType;

	protected Texture2D skinTexture;

	protected Vector3 lookPosition;

	private Quaternion headRest;

	private Dictionary<string, float> playingUntil = new Dictionary<string, float>();

	protected void Awake()
	{
		entity = GetComponent<LivingEntity>();
		modelRoot = transform.Find("Graphics/Model");
		SetModel(modelRoot.GetChild(0));
	}

	private void SetModel(Transform _model)
	{
		model = _model;
		anim = model.GetComponentInChildren<Animation>();
		Transform head = GetHead();
		headRest = head == null ? Quaternion.identity : head.localRotation;
	}

	private Transform FindBone(string _suffix)
	{
		return model.GetComponentsInChildren<Transform>(true).FirstOrDefault(t => t.gameObject.name.EndsWith(_suffix));
	}

	/// <summary>
	/// Shows the model of that name and hides the others.
	/// </summary>
	public void SwitchModelAndView(string _modelName, bool _bFPV, bool _bMale)
	{
		bFPV = _bFPV;
		foreach (Transform child in modelRoot)
		{
			child.gameObject.SetActive(child.gameObject.name == _modelName);
			if (child.gameObject.name == _modelName)
			{
				SetModel(child);
			}
		}
	}

	/// <summary>
	/// A clip plays for its length after it was started.
	/// </summary>
	private bool IsPlaying(string _clip)
	{
		float until;
		return playingUntil.TryGetValue(_clip, out until) && Time.time < until;
	}

	private void Play(string _clip)
	{
		anim.CrossFade(_clip);
		playingUntil[_clip] = Time.time + anim[_clip].length;
	}

	public bool IsAnimationAttackPlaying()
	{
		return IsPlaying("attack");
	}

	public void StartAnimationAttack()
	{
		Play("attack");
	}

	public bool IsAnimationUsePlaying()
	{
		return IsPlaying("use");
	}

	public void StartAnimationUse()
	{
		Play("use");
	}

	public Texture2D GetTexture()
	{
		return skinTexture;
	}

	public void SetAlive()
	{
		playingUntil.Clear();
		Play("idle");
	}

	public void SetWalkingSpeed(float _f)
	{
		walkingSpeed = _f;
	}

	public void SetAudioManager(AudioManager _am)
	{
		audioManager = _am;
	}

	public void SetHeadAngles(float _nick, float _yaw)
	{
		headPitch = _nick;
		headYaw = _yaw;
	}

	public void SetArmsAngles(float _rightArmAngle, float _leftArmAngle)
	{
		rightArmAngle = _rightArmAngle;
		leftArmAngle = _leftArmAngle;
	}

	public void SetAiming(bool _bEnable)
	{
		bAiming = _bEnable;
	}

	public void SetCrouching(bool _bEnable)
	{
		bCrouching = _bEnable;
	}

	public void SetVisible(bool _b)
	{
		bVisible = _b;
		model.gameObject.SetActive(_b);
	}

	public void SetAlwaysWalk(bool _b)
	{
		bAlwaysWalk = _b;
	}

	public void SetWalkType(int _wt)
	{
		walkType = _wt;
	}

	public Texture2D SetSkinTexture(Texture2D _newTexture, bool _bMakeACopy)
	{
		skinTexture = _newTexture;
		if (_bMakeACopy)
		{
			skinTexture = new Texture2D(_newTexture.width, _newTexture.height);
			skinTexture.SetPixels(_newTexture.GetPixels());
		}
		foreach (Renderer r in model.GetComponentsInChildren<Renderer>())
		{
			r.material.mainTexture = skinTexture;
		}
		return skinTexture;
	}

	/// <summary>
	/// With a ragdoll the bones fall by physics; without, they follow the animation.
	/// </summary>
	public void SetRagdollEnabled(bool _b)
	{
		foreach (Rigidbody body in model.GetComponentsInChildren<Rigidbody>())
		{
			body.isKinematic = !_b;
		}
		anim.enabled = !_b;
	}

	public void StartAnimationReloading()
	{
		Play("reload");
	}

	public void StartAnimationJumping()
	{
		Play("jump");
	}

	public void StartAnimationFiring()
	{
		Play("fire");
	}

	public void StartAnimationHit(bool _bHead, int _dir, int _hitDamage)
	{
		Play(_bHead ? "hithead" : "hit");
	}

	public bool IsAnimationHitRunning()
	{
		return IsPlaying("hit") || IsPlaying("hithead");
	}

	public void StartDeathAnimation()
	{
		Play("death");
	}

	public void SetInRightHand(Transform _transform)
	{
		_transform.parent = FindBone("R Hand") ?? model;
		_transform.localPosition = Vector3.zero;
	}

	public Transform GetHead()
	{
		return FindBone("Head");
	}

	public void SetLookPosition(Vector3 _pos)
	{
		lookPosition = _pos;
	}

	/// <summary>
	/// Walks while the entity moves (or always, when set), else idles; crouching and aiming have
	/// clips of their own.
	/// </summary>
	protected void Update()
	{
		if (!bVisible || !entity.IsAlive() || IsAnimationAttackPlaying() || IsAnimationHitRunning())
		{
			return;
		}
		string clip = bCrouching ? "crouch" : bAiming ? "aim" : "idle";
		if (bAlwaysWalk || entity.moveForward != 0f || entity.moveStrafing != 0f)
		{
			clip = walkType > 0 ? "walk" + walkType : "walk";
			anim[clip].speed = walkingSpeed;
		}
		Play(clip);
	}

	/// <summary>
	/// After the animation: the head turns from its rest by its angles, and the upper arms by
	/// theirs.
	/// </summary>
	protected void LateUpdate()
	{
		Transform head = GetHead(), rightArm = FindBone("R UpperArm"), leftArm = FindBone("L UpperArm");
		if (head != null)
		{
			head.localRotation = Quaternion.Euler(headPitch, headYaw, 0f) * headRest;
		}
		if (rightArm != null)
		{
			rightArm.localEulerAngles = new Vector3(rightArmAngle, 0f, 0f);
		}
		if (leftArm != null)
		{
			leftArm.localEulerAngles = new Vector3(leftArmAngle, 0f, 0f);
		}
	}
}
