/*
 * A decoration that reports a 4 by 6 by 4 block size; its Decorate places nothing and returns
 * false, and its biome field is not set within this class.
 */
using System;
using UnityEngine;

public class JagerStandDecorator : Decoration
{
	public JagerStandDecorator(World worldData, WorldBiomeProvider biomeprovider) : base(worldData, biomeprovider)
	{
	}

	public override Vector3i BlockSize
	{
		get
		{
			return new Vector3i(4, 6, 4);
		}
	}

	public override bool Decorate(Chunk chunk, Vector3i localBlockPosition, System.Random random)
	{
		return false;
	}

	protected WorldBiomeProvider.Biome m_CurrentBiome;
}
