/*
 * Declares what an entity's scene object must offer the code that drives it. That covers switching
 * model and view, starting and querying the attack, use, hit, reload, jump, fire and death
 * animations, and setting pose, aim, crouch, walk, visibility, ragdoll, skin and audio, with Unity
 * types for textures, transforms and positions.
 */
using UnityEngine;

public interface IGameObjectEntity
{
    void SwitchModelAndView(string _modelName, bool _bFPV, bool _bMale);
    bool IsAnimationAttackPlaying();
    void StartAnimationAttack();
    bool IsAnimationUsePlaying();
    void StartAnimationUse();
    Texture2D GetTexture();
    void SetAlive();
    void SetWalkingSpeed(float _f);
    void SetAudioManager(AudioManager _am);
    void SetHeadAngles(float _nick,float _yaw);

    void SetArmsAngles(float _rightArmAngle, float _leftArmAngle);
    void SetAiming(bool _bEnable);
    void SetCrouching(bool _bEnable);

    void SetVisible(bool _b);
    void SetAlwaysWalk (bool _b);
    void SetWalkType(int _wt);

    Texture2D SetSkinTexture(Texture2D _newTexture, bool _bMakeACopy);

    void SetRagdollEnabled(bool _b);

    void StartAnimationReloading();

    void StartAnimationJumping();

    void StartAnimationFiring();

    void StartAnimationHit(bool _bHead, int _dir, int _hitDamage);

    bool IsAnimationHitRunning();

    void StartDeathAnimation();

    void SetInRightHand(Transform _transform);

    Transform GetHead();

    void SetLookPosition(Vector3 _pos);
}
