/*
 * Script for the object an entity holds, made by CreateItem from a block value's raw data and a
 * prefab named in the item's properties. Most members are virtual defaults that subclasses
 * override: the base item cannot be placed, is not a gun, runs no action, is holdable and may
 * change the environment. SetLastFocusedBlock stores a position that GetFocusedBlock and
 * GetLastFocusedBlock both return. Awake finds the scene's GameManager when Unity creates the
 * component.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ItemOld : MonoBehaviour
{
    protected GameManager gameManager;
    protected LivingEntity entity;
    public ItemStack data;

    public Vector3 correctionPosition = new Vector3(0f, 3f, -3f);
    public Vector3 correctionRotation = new Vector3(0f, 90f, 90f);

    protected Vector3i lastFocusedBlockPos = Vector3i.zero;

    private static Dictionary<int, Transform> transformCache = new Dictionary<int, Transform>();

    /// <summary>
    /// Reads and writes the stack directly, so it needs data to be set, as CreateItem does.
    /// </summary>
    public int count
    {
        get
        {
            return this.data.count;
        }
        set
        {
            this.data.count = value;
        }
    }

    /// <summary>
    /// The held object of the item: a copy of the prefab its HoldPrefab property names under
    /// Resources/Items, Block for a block, with its ItemOld component on it; it knows its holder.
    /// The block value carries the item's raw data, as an item's type may pass a block's.
    /// </summary>
    public static ItemOld CreateItem(LivingEntity _entity, BlockValue _blockValue, int _count, int _playerId)
    {
        // The low 16 bits give the item type and bits 16 to 23 give blockinst: raw data 0x00030005
        // yields type 5 and blockinst 3.
        ItemValue itemValue = new ItemValue { type = (int)(_blockValue.rawData & 0xFFFF), blockinst = (byte)(_blockValue.rawData >> 16) };
        // The type must be a valid index into itemsList, or this lookup fails.
        DynamicProperties properties = ItemBase.itemsList[itemValue.type].Properties;
        string prefab = properties.Values.ContainsKey("HoldPrefab") ? properties.Values["HoldPrefab"] : "Block";
        GameObject go = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("Items/" + prefab, typeof(GameObject)));
        // The prefab must carry an ItemOld component; otherwise item is null and the next line
        // throws.
        ItemOld item = go.GetComponent<ItemOld>();
        item.entity = _entity;
        item.data = new ItemStack(itemValue, _count);
        return item;
    }

    /// <summary>
    /// The block the holder looks at, zero for none.
    /// </summary>
    public void SetLastFocusedBlock(Vector3i _blockPos)
    {
        this.lastFocusedBlockPos = _blockPos;
    }

    public static void DestroyItem(ItemOld _item)
    {
        UnityEngine.Object.Destroy(_item.gameObject);
    }

    public virtual bool CanPlace()
    {
        return false;
    }

    public virtual void CheckKeys()
    {}

    public virtual bool ConsumeScrollWheel(float _scrollWheelInput)
    {
        return false;
    }

    public virtual int ConsumeShortkey(int _iShortkey)
    {
        return _iShortkey;
    }

    public virtual void ExecuteAction()
    {}

    public virtual void ExecuteActionReleased()
    {}

    public virtual void ExecuteAlternativeAction()
    {}

    public virtual void ExecuteAlternativeActionReleased()
    {}

    public virtual RenderCubeType GetFocusType()
    {
        return RenderCubeType.None;
    }

    /// <summary>
    /// The base ignores the alternative flag and returns the last stored focus.
    /// </summary>
    public virtual Vector3i GetFocusedBlock(bool _bAlternativePosition)
    {
        return this.lastFocusedBlockPos;
    }

    public virtual UnityEngine.Vector3 GetCorrectionPosition()
    {
        return this.correctionPosition;
    }

    public virtual UnityEngine.Vector3 GetCorrectionRotation()
    {
        return this.correctionRotation;
    }

    public virtual Vector3i GetLastFocusedBlock()
    {
        return this.lastFocusedBlockPos;
    }

    public virtual bool isEnvironmentChangeable()
    {
        return true;
    }

    public virtual bool isGun()
    {
        return false;
    }

    public virtual bool isHoldable()
    {
        return true;
    }

    public override string ToString()
    {
        // An item whose value prints as 5 in a stack of 12 gives "t=5/c=12".
        return "t=" + this.data.itemValue + "/c=" + this.data.count;
    }

    public virtual void OnHUD(int _x, int _y)
    {}

    public virtual bool OwnSubMenuActive()
    {
        return false;
    }

    public virtual void StartHolding()
    {}

    public virtual void StopHolding()
    {}

    public virtual void Awake()
    {
        this.gameManager = (GameManager)FindObjectOfType(typeof(GameManager));
    }

    public virtual void Start()
    {}

    public virtual void Update()
    {}
}
