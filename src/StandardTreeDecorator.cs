/*
 * A tree decorator that reports a 6 by 8 by 6 size and a tree probability that depends on the
 * biome. Its placement step and its sphere helper both place nothing.
 */
using System;
using UnityEngine;

public class StandardTreeDecorator : TreeDecoratorBase
{
	public StandardTreeDecorator(World worldData, WorldBiomeProvider biomeprovider) : base(worldData, biomeprovider)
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
		// Forest gives 200, plains 80 and mountains 40, and any other biome falls through to 0.
		switch (biome)
		{
		case WorldBiomeProvider.Biome.FOREST:
			return 200;
		case WorldBiomeProvider.Biome.PLAINS:
			return 80;
		case WorldBiomeProvider.Biome.MOUNTAINS:
			return 40;
		}
		return 0;
	}

	protected override void CreateDecorationAt(Chunk c, int blockX, int blockY, int blockZ, System.Random random)
	{
	}

	protected void CreateSphereAt(Chunk c, int blockX, int blockY, int blockZ, int radius, byte metadata)
	{
	}

	public override string ToString()
	{
		return "Standard Tree";
	}
}
