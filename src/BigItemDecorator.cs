/*
 * A decoration that reports an 8 by 30 by 8 block size; its Decorate places nothing and always
 * returns false.
 */
using System;
using UnityEngine;

public class BigItemDecorator : Decoration
{
	public BigItemDecorator(World worldData, WorldBiomeProvider biomeprovider) : base(worldData, biomeprovider)
	{
	}

	public override Vector3i BlockSize
	{
		get
		{
			return new Vector3i(8, 30, 8);
		}
	}

	public override bool Decorate(Chunk chunk, Vector3i localBlockPosition, System.Random random)
	{
		return false;
	}
}
