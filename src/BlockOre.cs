/*
 * Declares an ore block type that adds no behaviour to Block.
 */
using UnityEngine;

public class BlockOre : Block
{
	public BlockOre()
	{
	}
}
