/*
 * Keeps path nodes in an array-backed binary min-heap ordered by TotalCost, so Dequeue returns the
 * cheapest node. Each node stores its own slot in Index so ChangeDistance can re-sort it in place,
 * and -1 marks a node outside the heap. Clear only resets the count and leaves stored nodes' Index
 * values as they are, so AddPoint refuses those nodes until their Index is negative again.
 */
using System;

public class PathPointHeap
{
	public PathPointHeap()
	{
		this.points = new PathNode[1024];
		this.count = 0;
	}

	public PathNode AddPoint(PathNode _pp)
	{
		if (_pp.Index >= 0)
		{
			Log.Error("OW KNOWS!");
			return null;
		}
		if (this.count == this.points.Length)
		{
			// A full array doubles its size, for example from 1024 slots to 2048.
			PathNode[] array = new PathNode[this.count << 1];
			Array.Copy(this.points, 0, array, 0, this.count);
			this.points = array;
		}
		this.points[this.count] = _pp;
		_pp.Index = this.count;
		this.SortBack(this.count++);
		return _pp;
	}

	public void Clear()
	{
		this.count = 0;
	}

	public PathNode Dequeue()
	{
		PathNode pathPoint = this.points[0];
		// The last node fills the root and then sifts down. Callers must check IsEmpty first,
		// because an empty heap drives count to -1.
		this.points[0] = this.points[--this.count];
		this.points[this.count] = null;
		if (this.count > 0)
		{
			this.SortForward(0);
		}
		pathPoint.Index = -1;
		return pathPoint;
	}

	public void ChangeDistance(PathNode _pp, float _f)
	{
		float distance = _pp.TotalCost;
		_pp.TotalCost = _f;
		// A lower cost can only move a node toward the root, and a higher one only toward the
		// leaves.
		if (_f < distance)
		{
			this.SortBack(_pp.Index);
			return;
		}
		this.SortForward(_pp.Index);
	}

	private void SortBack(int _idx)
	{
		PathNode pathPoint = this.points[_idx];
		float distance = pathPoint.TotalCost;
		while (_idx > 0)
		{
			// The parent of slot i is (i - 1) >> 1, so slots 5 and 6 both have parent 2. Parents
			// shift down into the hole, and the node is written once when the loop ends.
			int parentIndex = _idx - 1 >> 1;
			PathNode parent = this.points[parentIndex];
			if (distance >= parent.TotalCost)
			{
				break;
			}
			this.points[_idx] = parent;
			parent.Index = _idx;
			_idx = parentIndex;
		}
		this.points[_idx] = pathPoint;
		pathPoint.Index = _idx;
	}

	private void SortForward(int _idx)
	{
		PathNode pathPoint = this.points[_idx];
		float distance = pathPoint.TotalCost;
		for (;;)
		{
			int leftIndex = 1 + (_idx << 1);
			int rightIndex = leftIndex + 1;
			if (leftIndex >= this.count)
			{
				break;
			}
			PathNode left = this.points[leftIndex];
			float leftDistance = left.TotalCost;
			PathNode right;
			float rightDistance;
			if (rightIndex >= this.count)
			{
				right = null;
				rightDistance = float.PositiveInfinity;
			}
			else
			{
				right = this.points[rightIndex];
				rightDistance = right.TotalCost;
			}
			// A missing right child counts as infinite cost, and when both children cost the same
			// the right child is chosen.
			if (leftDistance < rightDistance)
			{
				if (leftDistance >= distance)
				{
					break;
				}
				this.points[_idx] = left;
				left.Index = _idx;
				_idx = leftIndex;
			}
			else
			{
				if (rightDistance >= distance)
				{
					break;
				}
				this.points[_idx] = right;
				right.Index = _idx;
				_idx = rightIndex;
			}
		}
		this.points[_idx] = pathPoint;
		pathPoint.Index = _idx;
	}

	public bool IsEmpty()
	{
		return this.count == 0;
	}

	private PathNode[] points;

	private int count;
}
