/*
 * Serves as the shared base for targeting tasks. check screens a candidate player or living entity
 * by liveness, attackable block position, optional line of sight and optional cached reachability.
 * ShouldContinueExecuting drops a target that dies, leaves range or stays unseen too long.
 * StartExecuting clears the counters, and ResetTask clears the attack target.
 */
using UnityEngine;
using Legacy;

public abstract class TargetTaskBase : EntityTask
{
    protected float maxXZDistance;
    private bool hasLosToggle;
    private bool pathingToggle;
    private int pathingToggleCountDown;
    private int pathingStatus;
    private int lastSeenCount;

    /// <summary>
    /// Leaves the reachability check off.
    /// </summary>
    public TargetTaskBase(float _maxXZDistance, bool _hasLosToggle) : this(_maxXZDistance, _hasLosToggle, false) {}

    public TargetTaskBase(float _maxXZDistance, bool _hasLosToggle, bool _pathingToggle) {
        this.pathingToggleCountDown = 0;
        this.pathingStatus = 0;
        this.lastSeenCount = 0;

        this.maxXZDistance = _maxXZDistance;
        this.hasLosToggle = _hasLosToggle;
        this.pathingToggle = _pathingToggle;
    }


    public override bool ShouldContinueExecuting()
    {
        LivingEntity entityAlive = this.theEntity.getTarget();
        if(entityAlive == null)
            return false;
        if(!entityAlive.IsAlive())
            return false;
        // The comparison uses squared values, so a maxXZDistance of 10 allows a squared distance
        // of up to 100.
        if(this.theEntity.GetDistanceSq(entityAlive) > this.maxXZDistance * this.maxXZDistance)
            return false;
        if(this.hasLosToggle)
        {
            if(!this.theEntity.CanSee(entityAlive)) {
                // When line of sight is required, 601 consecutive calls without sight end the
                // task, and a single sighting resets the count.
                if(++this.lastSeenCount > 600)
                    return false;
            } else
                this.lastSeenCount = 0;
        }
        return true;
    }

    public override void StartExecuting() {
        this.pathingToggleCountDown = 0;
        this.pathingStatus = 0;
        this.lastSeenCount = 0;
    }

    public override void ResetTask() {
        this.theEntity.setAttackTarget(null, 0);
    }

    protected bool check(EntityPlayer _e) {
        if(_e == null)
            return false;

        // A feral entity, or any entity when EnemyDifficulty equals 1, accepts a player within 100
        // units at night at once, skipping the liveness, block and sight checks.
        if(this.theEntity.isFeral || GameStats.GetInt(EnumGameStats.EnemyDifficulty) == 1)
            if(!this.theEntity.world.IsDaytime() && this.theEntity.GetDistance(_e) < 100f)
                return true;

        return this.check((LivingEntity)_e);
    }

    protected bool check(LivingEntity _e) {
        if(_e == null)
            return false;
        if(_e == this.theEntity)
            return false;
        if(!_e.IsAlive())
            return false;

        // The attack check takes integer block coordinates, so the world position is converted
        // first.
        Vector3i blockPosition = World.worldToBlockPos(_e.position);
        if (!this.theEntity.CanTargetAttackBlockPosition(blockPosition.x, blockPosition.y, blockPosition.z))
            return false;

        bool hasLineOfSight = this.theEntity.CanSee(_e);
        if(this.hasLosToggle && !hasLineOfSight)
            return false;

        // pathingStatus caches the path result: 0 unknown, 1 reachable, 2 unreachable.
        // It is recomputed only when the countdown set in hasPath runs out.
        if(this.pathingToggle) {
            if(--this.pathingToggleCountDown <= 0)
                this.pathingStatus = 0;
            if(this.pathingStatus == 0)
                this.pathingStatus = this.hasPath(_e) ? 1 : 2;
            if(this.pathingStatus == 2)
                return false;
        }

        return true;
    }

    private bool hasPath(LivingEntity _target) {
        // The countdown drops once per check call, so the cached status is recomputed on the 10th
        // to 14th later call. Until then it answers for whichever entity is being checked.
        this.pathingToggleCountDown = 10 + this.theEntity.GetRandom().Next(5);
        PathEntity pathentity = this.theEntity.getNavigator().GetPathToEntity(_target, this.theEntity.IsAlert);
        if(pathentity == null)
            return false;
        PathPoint pathpoint = pathentity.getFinalPathPoint();
        if(pathpoint == null)
            return false;

        // The path reaches the target when its last point lies within a horizontal squared block
        // distance of 2.3, ignoring height. An offset of (1,1) gives 2 and passes, while (2,0)
        // gives 4 and fails.
        int diffX = pathpoint.x - Helpers.worldToBlockPos(_target.position.x);
        int diffZ = pathpoint.z - Helpers.worldToBlockPos(_target.position.z);
        return diffX * diffX + diffZ * diffZ <= 2.3f;
    }
}
