using System;
using UnityEngine;
using Random = System.Random;

/// <summary>
/// Torch whose particle position follows its rotation and whose wear survives being picked up.
/// </summary>
public class BlockTorch : BlockParticle
{
  public BlockTorch()
  {
  }

  protected override Vector3 getParticleOffset(BlockValue _blockValue)
  {
    // Rotations 0 to 3 move the flame towards one side wall; 4 centres it lower. Any other
    // rotation puts it at the block origin.
    switch (_blockValue.rotation)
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

  public override InventoryField OnBlockPickedUp(WorldBase _world, int _clrIdx, Vector3i _blockPos, BlockValue _blockValue, int _entityId)
  {
    // A pickup block name, when set, wins over the pickup item name.
    InventoryField inventoryField = new InventoryField(this.pickupItemName == null ? _blockValue.ToItem() : ItemBase.GetItem(this.pickupItemName), 1);
    if (this.pickupBlockName != null)
      inventoryField = new InventoryField(Block.GetBlockByName(this.pickupBlockName).ToItem(), 1);
    // Wear is packed with meta as the low byte and meta2 as the high byte: meta 0x34 and meta2
    // 0x12 give 0x1234, which is 4660.
    inventoryField.itemValue.usetimes = (int) _blockValue.meta | (int) _blockValue.meta2 << 8;
    return inventoryField;
  }
}
