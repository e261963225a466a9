using System;

public class PathPointHeap
{
	public PathPointHeap()
	{
		this.points = new PathPoint[1024];
		this.count = 0;
	}

	public PathPoint AddPoint(PathPoint _pp)
	{
		if (_pp.index >= 0)
		{
			Log.Error("OW KNOWS!");
			return null;
		}
		if (this.count == this.points.Length)
		{
			PathPoint[] array = new PathPoint[this.count << 1];
			Array.Copy(this.points, 0, array, 0, this.count);
			this.points = array;
		}
		this.points[this.count] = _pp;
		_pp.index = this.count;
		this.SortBack(this.count++);
		return _pp;
	}

	public void ClearPath()
	{
		this.count = 0;
	}

	public PathPoint Dequeue()
	{
		PathPoint pathPoint = this.points[0];
		this.points[0] = this.points[--this.count];
		this.points[this.count] = null;
		if (this.count > 0)
		{
			this.SortForward(0);
		}
		pathPoint.index = -1;
		return pathPoint;
	}

	public void ChangeDistance(PathPoint _pp, float _f)
	{
		float distance = _pp.distanceToTarget;
		_pp.distanceToTarget = _f;
		if (_f < distance)
		{
			this.SortBack(_pp.index);
			return;
		}
		this.SortForward(_pp.index);
	}

	private void SortBack(int _idx)
	{
		PathPoint pathPoint = this.points[_idx];
		float distance = pathPoint.distanceToTarget;
		while (_idx > 0)
		{
			int num = _idx - 1 >> 1;
			PathPoint parent = this.points[num];
			if (distance >= parent.distanceToTarget)
			{
				break;
			}
			this.points[_idx] = parent;
			parent.index = _idx;
			_idx = num;
		}
		this.points[_idx] = pathPoint;
		pathPoint.index = _idx;
	}

	private void SortForward(int _idx)
	{
		PathPoint pathPoint = this.points[_idx];
		float distance = pathPoint.distanceToTarget;
		for (;;)
		{
			int num = 1 + (_idx << 1);
			int num2 = num + 1;
			if (num >= this.count)
			{
				break;
			}
			PathPoint left = this.points[num];
			float leftDistance = left.distanceToTarget;
			PathPoint right;
			float rightDistance;
			if (num2 >= this.count)
			{
				right = null;
				rightDistance = float.PositiveInfinity;
			}
			else
			{
				right = this.points[num2];
				rightDistance = right.distanceToTarget;
			}
			if (leftDistance < rightDistance)
			{
				if (leftDistance >= distance)
				{
					break;
				}
				this.points[_idx] = left;
				left.index = _idx;
				_idx = num;
			}
			else
			{
				if (rightDistance >= distance)
				{
					break;
				}
				this.points[_idx] = right;
				right.index = _idx;
				_idx = num2;
			}
		}
		this.points[_idx] = pathPoint;
		pathPoint.index = _idx;
	}

	public bool IsPathEmpty()
	{
		return this.count == 0;
	}

	private PathPoint[] points;

	private int count;
}
