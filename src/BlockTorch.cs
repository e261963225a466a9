/*
 * Picks the torch particle's position inside its cell from the block's rotation.
 */
using System;
using UnityEngine;
using Random = System.Random;

/// <summary>
/// Torch whose particle position follows its rotation.
/// </summary>
public class BlockTorch : BlockParticle
{
  public BlockTorch()
  {
  }

  protected override Vector3 getParticleOffset(BlockValue _blockValue)
  {
    // Rotations 0 to 3 place it at height 0.7 near one side, and rotation 4 centres it at 0.5.
    switch (_blockValue.Rotation)
    {
      case 0:
        return new Vector3(0.5f, 0.7f, 0.1f);
      case 1:
        return new Vector3(0.1f, 0.7f, 0.5f);
      case 2:
        return new Vector3(0.5f, 0.7f, 0.9f);
      case 3:
        return new Vector3(0.9f, 0.7f, 0.5f);
      case 4:
        return new Vector3(0.5f, 0.5f, 0.5f);
      default:
        return Vector3.zero;
    }
  }
}
