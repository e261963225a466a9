/*
 * Block type that adds no behaviour of its own to Block.
 */
using UnityEngine;

public class BlockTrunk : Block
{
  public BlockTrunk()
  {
  }
}
