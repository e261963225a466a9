using UnityEngine;

/// <summary>
/// The local player's toolbelt and bag, a line for each stack: the inventory's first sub-window,
/// which the forge opens too (GUIWindowManager.OpenBag).
/// </summary>
public class GUIWindowBag : GUIWindow
{
	public static string ID = typeof(GUIWindowBag).Name;

	private GameManager gameManager;

	public GUIWindowBag(GameManager _gm) : base(ID, 240, 400, true)
	{
		gameManager = _gm;
	}

	public override void DrawWindow(bool _inputActive)
	{
		base.DrawWindow(_inputActive);
		GUILayout.Label("Toolbelt:");
		drawStacks(gameManager.World.GetLocalPlayer().inventory);
		GUILayout.Label("Bag:");
		drawStacks(gameManager.World.GetLocalPlayer().bag);
	}

	private void drawStacks(Inventory _inventory)
	{
		for (int i = 0; i < _inventory.SlotCount; i++)
		{
			ItemStack stack = _inventory.GetItem(i);
			if (!stack.IsEmpty())
			{
				GUILayout.Label((i + 1) + ". " + ItemBase.itemsList[stack.itemValue.type].Name + " " + stack.count);
			}
		}
	}
}
