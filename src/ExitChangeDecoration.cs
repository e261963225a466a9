/*
 * A decoration with a zero block size whose Decorate changes no blocks and only reports a chance
 * outcome.
 */
using System;
using UnityEngine;

public class ExitChangeDecoration : Decoration
{
	public ExitChangeDecoration(World worldData, WorldBiomeProvider biomeprovider) : base(worldData, biomeprovider)
	{
	}

	public override Vector3i BlockSize
	{
		get
		{
			return new Vector3i(0, 0, 0);
		}
	}

	public override bool Decorate(Chunk chunk, Vector3i localBlockPosition, System.Random random)
	{
		// Next(0, 100) gives 0 to 99, so the values 0 to 29 return true, a 30 percent chance.
		if (random.Next(0, 100) < 30)
		{
			return true;
		}
		return false;
	}
}
