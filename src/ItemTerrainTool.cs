/*
 * A holdable item that, on action, copies the focused block's value into a 7×7 square on that
 * layer, leaving out the four corners, and into a 3×3 square on the layer above. The focus is the
 * top face, and the focused position is the last one stored on the base class; a zero position
 * means nothing is focused, and the action does nothing.
 */
using UnityEngine;

public class ItemTerrainTool : ItemOld{
    private GUICompToolbarSelectionTool toolbar;

	private Vector3i startPosition;
    private Vector3i endPosition;

	public ItemTerrainTool()
	{
	}

	public override void StartHolding()
	{
	}
		
	public override void StopHolding()
	{
	}
		
	public override void ExecuteAction()
	{
        Vector3i focusedBlock;
        if ((focusedBlock = this.GetFocusedBlock(false)) != Vector3i.zero)
        {
            BlockValue block = this.gameManager.World.GetBlock(focusedBlock);
            for (int i = focusedBlock.x - 3; i <= focusedBlock.x + 3; i++)
            {
                for (int j = focusedBlock.z - 3; j <= focusedBlock.z + 3; j++)
                {
                    // These four checks drop only the corners at (±3, ±3), so the lower layer sets
                    // 49 - 4 = 45 blocks, the focused block included.
                    if (i != focusedBlock.x - 3 || j != focusedBlock.z - 3)
                    {
                        if (i != focusedBlock.x - 3 || j != focusedBlock.z + 3)
                        {
                            if (i != focusedBlock.x + 3 || j != focusedBlock.z + 3)
                            {
                                if (i != focusedBlock.x + 3 || j != focusedBlock.z - 3)
                                {
                                    this.gameManager.SetBlock(new Vector3i(i, focusedBlock.y, j), block, false);
                                }
                            }
                        }
                    }
                }
            }
            for (int k = focusedBlock.x - 1; k <= focusedBlock.x + 1; k++)
            {
                for (int l = focusedBlock.z - 1; l <= focusedBlock.z + 1; l++)
                {
                    // The upper layer is a 3×3 square centred over the focused block, one block
                    // higher.
                    this.gameManager.SetBlock(new Vector3i(k, focusedBlock.y + 1, l), block, false);
                }
            }
        }
    }

	public override void ExecuteAlternativeActionReleased()
	{
	}

	public override bool ConsumeScrollWheel(float _scrollWheelInput)
	{
        return false;
	}

	public override void Update()
	{
	}
		
	public override void OnHUD(int _x, int _y)
	{
	}

	public override bool isHoldable()
	{
        return true;
	}

	public override bool CanPlace()
	{
        return true;
	}

	public override RenderCubeType GetFocusType()
	{
        return RenderCubeType.FaceTop;
	}

	public override Vector3i GetFocusedBlock(bool _bAlternativePosition)
	{
        return this.lastFocusedBlockPos;
	}
}
