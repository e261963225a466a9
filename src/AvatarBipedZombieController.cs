/*
 * Drives a zombie's Animator on top of the biped controller. It fixes the layer weights and reads
 * the current states of layers 0, 1 and 3 each frame. LateUpdate clears the request parameters
 * ZombieAttack, Jump and HitBodyPart once the matching state is current and the base layer is not
 * in a transition, so each request is consumed once. It also blends a head look-at weight toward
 * the target that SetLookPosition chooses. That weight is held at zero from the start of a hit
 * until the hit reaction state is detected.
 */
using UnityEngine;
using System.Collections.Generic;

public class AvatarBipedZombieController : AvatarBipedController
{
    /// <summary>
    /// Hashes of "Layer.State" paths, compared against nameHash of the stored layer infos in
    /// LateUpdate and IsAnimationHitRunning.
    /// </summary>
    private static int StateHash_OverlayLayer_ZombieAttack01 = Animator.StringToHash("OverrideLayer.ZombieAttack01");
    private static int StateHash_OverlayLayer_ZombieAttack02 = Animator.StringToHash("OverrideLayer.ZombieAttack02");
    private static int StateHash_FullBodyOverlayLayer_ZombieAttack01 = Animator.StringToHash("FullBodyOverlays.ZombieAttack01");
    private static int StateHash_FullBodyOverlayLayer_ZombieAttack02 = Animator.StringToHash("FullBodyOverlays.ZombieAttack02");
    private static int StateHash_OverrideLayer_ZombieJump = Animator.StringToHash("OverrideLayer.ZombieJump");
    /// <summary>
    /// Any of these states on the override or full-body overlay layer counts as a running hit
    /// reaction.
    /// </summary>
    private static HashSet<int> StateHashes_HitReactions = new HashSet<int>()
    {
        Animator.StringToHash("HitDirection.ZombieHitBack"),
        Animator.StringToHash("HitDirection.ZombieHitFront"),
        Animator.StringToHash("HitDirection.ZombieHitFrontHard"),
        Animator.StringToHash("HitDirection.ZombieHitFrontLeft"),
        Animator.StringToHash("HitDirection.ZombieHitFrontRight"),
        Animator.StringToHash("HitDirection.ZombieHitFrontHead"),
        Animator.StringToHash("HitDirection.ZombieHitLeftHead"),
        Animator.StringToHash("HitDirection.ZombieHitLeft"),
        Animator.StringToHash("HitDirection.ZombieHitLeftHard"),
        Animator.StringToHash("HitDirection.ZombieHitRightHead"),
        Animator.StringToHash("HitDirection.ZombieHitRight"),
        Animator.StringToHash("HitDirection.ZombieHitRightHard")
    };

    protected AnimatorStateInfo currentOverrideLayer;
    protected AnimatorStateInfo currentFullBodyOverlayLayer;

    /// <summary>
    /// Look-at weight actually applied each frame. targetLayerWeight is only ever 0 or 1, and
    /// bResetLayerWeight forces the applied weight to 0.
    /// </summary>
    private float curLayerWeight = 0f;
    private float targetLayerWeight = 0f;
    private bool bResetLayerWeight = false;

    protected override void Awake()
    {
        base.Awake();
    }

    /// <summary>
    /// Layer indices must match the animator controller. Layers 1 and 3 are fully on and layer 2 is
    /// off, which is also why updateLayerStateInfo never reads layer 2.
    /// </summary>
    protected override void setLayerWeights()
    {
        anim.SetLayerWeight(1, 1f);
        anim.SetLayerWeight(2, 0f);
        anim.SetLayerWeight(3, 1f);
    }

    protected override void updateLayerStateInfo()
    {
        currentBaseState = anim.GetCurrentAnimatorStateInfo(0);    // layerIndex = 0 : Base Layer
        currentOverrideLayer = anim.GetCurrentAnimatorStateInfo(1);
        currentFullBodyOverlayLayer = anim.GetCurrentAnimatorStateInfo(3);
    }

    protected override void LateUpdate()
    {
        base.LateUpdate();
        // An attack state on either layer means the request has been taken, so ZombieAttack goes
        // back to 0. This is skipped while layer 0 transitions.
        if (currentOverrideLayer.nameHash == StateHash_OverlayLayer_ZombieAttack01 || currentOverrideLayer.nameHash == StateHash_OverlayLayer_ZombieAttack02 ||
            currentFullBodyOverlayLayer.nameHash == StateHash_FullBodyOverlayLayer_ZombieAttack01 || currentFullBodyOverlayLayer.nameHash == StateHash_FullBodyOverlayLayer_ZombieAttack02)
        {
            if (!anim.IsInTransition(0))
                anim.SetInteger("ZombieAttack", 0);
        }

        if (currentOverrideLayer.nameHash == StateHash_OverrideLayer_ZombieJump)
        {
            if (!anim.IsInTransition(0))
                anim.SetBool("Jump", false); 
        }

        // Clearing HitBodyPart once a hit reaction is running also ends the look-at suppression
        // set by StartAnimationHit.
        if (!anim.IsInTransition(0) && anim.GetInteger("HitBodyPart") != (int)EnumHitBodyPart.None && IsAnimationHitRunning())
        {
            anim.SetInteger("HitBodyPart", (int)EnumHitBodyPart.None);
            bResetLayerWeight = false;
        }
        // Lerp by deltaTime moves a fraction of the remaining gap each frame. At 60 fps, going
        // from 0 toward 1 gives about 0.017 after the first frame, and the weight then approaches
        // 1 gradually.
        curLayerWeight = Mathf.Lerp(curLayerWeight, targetLayerWeight, Time.deltaTime);
        if (bResetLayerWeight)
        {
            curLayerWeight = 0f;
        }
        // Body weight 0 and head weight 1, so only the head turns toward the look position.
        anim.SetLookAtWeight(curLayerWeight, 0f, 1f);
    }

    public override void StartAnimationHit(bool _bHead, int _dir, int _hitDamage)
    {
        base.StartAnimationHit(_bHead, _dir, _hitDamage);
        // Zeroes look-at from the next LateUpdate until the hit reaction state is seen.
        bResetLayerWeight = true;
    }

    public override bool IsAnimationHitRunning()
    {
        return StateHashes_HitReactions.Contains(currentOverrideLayer.nameHash) || StateHashes_HitReactions.Contains(currentFullBodyOverlayLayer.nameHash);
    }

    public override void StartAnimationAttack()
    {
        base.StartAnimationAttack();
        // Integer Random.Range excludes the maximum, so this sets 1 or 2.
        anim.SetInteger("ZombieAttack", UnityEngine.Random.Range(1, 3));
    }

    public override void SetWalkType(int _wt)
    {
        anim.SetInteger("WalkType", _wt);
    }

    public override void SetLookPosition(Vector3 _pos)
    {
        // A near-zero vector (squared length up to 0.001, length about 0.032) means no target. A
        // look position at the world origin therefore turns look-at off.
        if (_pos.sqrMagnitude > 0.001f)
        {
            anim.SetLookAtPosition(_pos);
            targetLayerWeight = 1f;
        }
        else
        {
            targetLayerWeight = 0f;
        }
    }

}
