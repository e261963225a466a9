/*
 * A tree decorator that reports a 6 by 8 by 6 size, returns zero tree probability for every biome
 * and places nothing in its placement step.
 */
using System;
using UnityEngine;

public class PalmTreeDecorator : TreeDecoratorBase
{
	public PalmTreeDecorator(World worldData, WorldBiomeProvider biomeprovider) : base(worldData, biomeprovider)
	{
	}

	public override Vector3i BlockSize
	{
		get
		{
			return new Vector3i(6, 8, 6);
		}
	}

	protected override int getTreeProbability(WorldBiomeProvider.Biome biome)
	{
		return 0;
	}

	protected override void CreateDecorationAt(Chunk c, int blockX, int blockY, int blockZ, System.Random random)
	{
	}
}
