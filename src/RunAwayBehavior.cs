/*
 * Moves an entity away from a threat. FindFleeDirection picks and stores a destination, and it
 * must succeed before StartExecuting requests a path to that stored position. UpdateTask then
 * re-requests the path on a random countdown and stamps RunawayTime on every update. The task
 * keeps running while the navigator has a path or is planning one.
 */
using UnityEngine;
using Legacy;


public abstract class RunAwayBehavior : EntityTask
{
    private Vector3 FleePosition;
    private int fleeStuckTime;

    public RunAwayBehavior() {}

    protected bool FindFleeDirection(Vector3 positionToRunFrom, int distanceToRun) {
        Vector3 direction = this.theEntity.GetPosition() - positionToRunFrom;
        Vector2 vector = new Vector2(direction.x, direction.z);
        // Flattening to X and Z makes the flee direction ignore height.
        vector.Normalize();

        Vector3 position = DirectionHelper.CalcPositionInDirection(theEntity.GetPosition(), vector, distanceToRun, 30f, theEntity.world);
        if(position.Equals(Vector3.zero)) {
            return false;
        }

        // Rejects any destination closer to the threat than the entity already is: an entity 5
        // away from the threat and a candidate 3 away fails.
        if((positionToRunFrom - position).sqrMagnitude < (positionToRunFrom - theEntity.GetPosition()).sqrMagnitude) {
            return false;
        }

        this.FleePosition = position;
        return true;
    }

    public override bool ShouldContinueExecuting()
    {
        return !this.theEntity.getNavigator().noPathAndNotPlanningOne();
    }

    public override void StartExecuting() {
        PathFinderThread.Instance.FindPath(this.theEntity, this.FleePosition, this.theEntity.GetWanderSpeed(), this);
        // The first re-path comes after 10 to 29 updates, and later ones every 10 to 24.
        this.fleeStuckTime = this.theEntity.GetRandom().Next(20) + 10;
        this.theEntity.RunawayTime = Time.time;
    }

    public override void UpdateTask() {
        if (--this.fleeStuckTime <= 0) {
            this.fleeStuckTime = 10 + this.theEntity.GetRandom().Next(15);
            PathFinderThread.Instance.FindPath(this.theEntity, this.FleePosition, this.theEntity.GetWanderSpeed(), this);
        }
        this.theEntity.RunawayTime = Time.time;
    }
}
