using UnityEngine;

/// <summary>
/// Make an NPC approach a valid mark.  Marks can change - you can have a last-known
/// "prisoner was here" mark, the last-known actual prisoner, etc.
/// </summary>
public class EAIApproachSpot : EAIBase
{
	private IAIDirectorMarker mark;
	private Vector3 Destination;
	private Vector3 Investigation;
    private bool Investigating = false;
    int updatePathDelay;
    private bool usePathing = true;

    public EAIApproachSpot()
    {
        this.mark = null;
        MutexBits = 3; //walk
    }
    /// <summary>
    /// Returns whether the EntityAIBase should begin execution.
    /// </summary>
    public override bool CanExecute()
    {
        bool result = false;
        mark = theEntity.CurrentDirectorMarker;
        if( mark != null )
        {
            //  Make an exception if currently investigating a position.
            if (mark.Valid || !theEntity.HasInvestigatePosition)
            {
                Vector3 distance = theEntity.GetPosition() - mark.TargetPosition;

                //  If close enough, stop.
                if (distance.sqrMagnitude < 1)
                {
                    return false;
                }

                //  Set destination
                if (distance.sqrMagnitude > 1)
                {
                    int maxDistance = (int)Mathf.Max(mark.MaxRadius * 0.6f, 1);
                    Destination = RandomPositionGenerator.CalcNear(theEntity, mark.TargetPosition, maxDistance, 0);
                }
                else
                {
                    Destination = mark.Position;
                }
                // Every Reference here is paired with the Release in Reset.
                mark.Reference(); // hold the mark until we're done with it
                return true;
            }
        }

        if (theEntity.HasInvestigatePosition)
        {
            // Investigation takes over from the mark, so Reset releases nothing here.
            mark = null;
            Investigating = true;
            Investigation = theEntity.InvestigatePosition;
            Destination = Investigation;
            return true;
        }

        return result;
    }

	/// <summary>
	/// Returns whether an in-progress EntityAIBase should continue executing
	/// </summary>
	public override bool Continue()
	{
        //  Sneaks and interruptions
        if (theEntity.CurrentDirectorMarker != null && theEntity.CurrentDirectorMarker != mark)
        {
            // A new valid marker, or any new one when not investigating, pre-empts the current
            // spot.
            if(!Investigating || theEntity.CurrentDirectorMarker.Valid)
            {
                return false; // this is a new spot
            }
        }

        // Once the mark is gone or invalid, the task ends if investigation turned on or off, or
        // moved to another point.
        if ((mark == null || !mark.Valid) &&
            ( theEntity.HasInvestigatePosition != Investigating ||
                (Investigating && theEntity.InvestigatePosition != Investigation)))
        {
            return false; // this spot expired
        }

        // unless we've been set to path-finded, make sure we still want to go
        if (!usePathing && theEntity.getNavigator().getPath() == null )
        {
            return false;
        }

        Vector3 weAreHere = theEntity.GetPosition() - Destination;
        // Arrival radius is 0.35 units; the investigate position is cleared so this task does not
        // restart on it.
        if (weAreHere.sqrMagnitude < 0.35 * 0.35)
        {
            // Need to stop investigating, too.
            if (Investigating) theEntity.SetInvestigatePosition(Vector3.zero, 0);
            return false;
        }

        //  Stop when the finished path ends close enough to the destination.
        if (weAreHere.sqrMagnitude <= 100.0f && theEntity.getNavigator().getPath() != null && theEntity.getNavigator().getPath().isFinished())
        {
            Legacy.PathEntity path = theEntity.getNavigator().getPath();
            Vector3 lastNode = new Vector3(path.getFinalPathPoint().x, path.getFinalPathPoint().y, path.getFinalPathPoint().z);
            Vector3 offsetFromDestination = Destination - lastNode;
            offsetFromDestination.y = 0.0f;
            if (offsetFromDestination.sqrMagnitude < 1.3 * 1.3)
            {
                // Need to stop investigating, too.
                if (Investigating) theEntity.SetInvestigatePosition(Vector3.zero, 0);
                return false;
            }
        }
        return true;
    }

	/// <summary>
	/// Execute a one shot task or start executing a continuous task
	/// </summary>
	public override void Start()
	{
        StartPathFind();
	}

	/// <summary>
	/// Updates the task
	/// </summary>
	public override void Update()
	{
        Legacy.PathEntity path = theEntity.getNavigator().getPath();
        if( path != null)
        {
            // Once any path has been assigned, losing it later ends the task in Continue.
            usePathing = false;
        }

        bool tryingToLook = false;
        if (path != null && !path.isFinished() && !theEntity.CodeBreakDoors)
        {
            tryingToLook = true;
        }
        if (theEntity.IsInWater())
        {
            tryingToLook = true;
        }
        if (Mathf.Abs(theEntity.moveForward) > 0.01f || Mathf.Abs(theEntity.moveStrafing) > 0.01f)
        {
            tryingToLook = true;
        }
        
        if( tryingToLook)
        {
            theEntity.SetLookPosition(Destination);
        }

        if (--updatePathDelay <= 0)
        {
            StartPathFind();
        }
	}

    private void StartPathFind()
    {
        // Re-plans every 10 to 24 ticks so a moving destination is followed.
        updatePathDelay = 10 + theEntity.GetRandom().Next(15);
        Legacy.PathFinderThread.Instance.FindPath(theEntity, Destination, theEntity.GetApproachSpeed(), this);
    }

    /// <summary>
    /// Resets the task
    /// </summary>
    public override void Reset()
    {
        if (mark != null)
        {
			mark.Release();
			mark = null;
        }
        // Also clears the look point and flags so the next Start begins fresh.
        theEntity.getNavigator().clearPathEntity();
        theEntity.SetLookPosition(Vector3.zero);
        usePathing = true;
        Investigating = false;
    }

    Vector3 markPosition
    {
        get
        {
            if (mark != null) return mark.Position;
            return Vector3.zero;
        }
    }

    public override string ToString()
    {
        return base.ToString() + ": " + markPosition;
    }

}
