/*
 * Implements the entity avatar interface for an animated model whose Animator only receives alive
 * and dead flags, a jump flag, and forward and strafe movement. Most interface members are empty
 * or return null or false. Awake must run first, because it fetches the Animator and the
 * LivingEntity that the other methods use. Update copies the entity's movement values into the
 * Animator each frame, but only after SetVisible(true) and while the avatar is valid.
 */
using UnityEngine;

public class AvatarQuadController : MonoBehaviour, IGameObjectEntity
{
    /// <summary>
    /// False by default, so Update does nothing until SetVisible(true) is called.
    /// </summary>
    protected bool m_bVisible;
    protected bool bAlwaysWalk;

    protected AudioManager audioManager;
    protected Animator anim;
    protected LivingEntity entityLiving;


    protected void Awake()
    {
        // The LivingEntity must sit on this GameObject. The Animator is the first one found on it
        // or its children.
        entityLiving = transform.gameObject.GetComponent<LivingEntity>();
        anim = GetComponentInChildren<Animator>();
    }

    public void SwitchModelAndView(string _modelName, bool _bFPV, bool _bMale)
    {
    }

    public void SetAudioManager(AudioManager _am)
    {
        this.audioManager = _am;
    }

    public void SetAlwaysWalk(bool _b)
    {
        bAlwaysWalk = _b;
    }

    public Texture2D SetSkinTexture(Texture2D _newTexture, bool _bMakeACopy)
    {
        return null;
    }

    public Texture2D GetTexture()
    {
        return null;
    }

    public void SetInRightHand(Transform _transform)
    {
    }

    public Transform GetHead()
    {
        return null;
    }


    public bool IsAnimationAttackPlaying()
    {
        return false;
    }

    public virtual void StartAnimationAttack()
    {
    }

    public bool IsAnimationUsePlaying()
    {
        return false;
    }

    public void StartAnimationUse()
    {
    }

    public void StartAnimationFiring()
    {
    }

    public void StartAnimationReloading()
    {
    }

    public void StartAnimationHit(bool _bHead, int _dir, int _hitDamage)
    {
    }

    public bool IsAnimationHitRunning()
    {
        return false;
    }

    public void SetAlive()
    {
        anim.SetBool("IsAlive", true);
    }

    public void SetVisible(bool _b)
    {
        m_bVisible = _b;
    }

    public void SetWalkingSpeed(float _f)
    {
    }

    public void SetHeadAngles(float _nick, float _yaw)
    {
    }

    public void SetArmsAngles(float _rightArmAngle, float _leftArmAngle)
    {
    }

    public void SetAiming(bool _bEnable)
    {
    }

    public void SetCrouching(bool _bEnable)
    {
    }

    public void SetFPV(bool _fpv)
    {
    }

    public virtual void StartAnimationJumping()
    {
        anim.SetBool("Jump", true);
    }

    public void StartDeathAnimation()
    {
        // Both flags are set so the controller leaves the alive state and enters death.
        anim.SetBool("IsAlive", false);
        anim.SetBool("IsDead", true);
    }

    public void SetRagdollEnabled(bool _b)
    {
    }

    public virtual void SetWalkType(int _wt)
    {
    }

    public void SetLookPosition(Vector3 _pos)
    {
    }

    protected void Update()
    {
        if (!m_bVisible)
        {
            return;
        }


        if (!anim.avatar.isValid)
        {
            return;
        }


        // Raw movement values of the entity, passed unscaled every visible frame.
        anim.SetFloat("Forward", this.entityLiving.moveForward);
        anim.SetFloat("Strafe", this.entityLiving.moveStrafing);
    }
}
