/*
 * Packs a block's type and several small attributes into one 32-bit rawData word, and each
 * property masks and shifts its own bits. The layout is type in bits 0-11, meta 12-15, damage
 * 16-19, rotation 20-23, face 24-27, UV X 24-25, UV Y 26-27, UV enabled bit 28 and texture 29-31,
 * so face shares its bits with the two UV fields. Equality and hashing use only type and texture.
 */
using System;
using UnityEngine;

[Serializable]
public struct BlockValue
{
	public BlockValue(uint _rawData)
	{
		this.rawData = _rawData;
	}

	public BlockValue SetAll(int _type, byte _meta, byte _damage, byte _rotation, byte _texture)
	{
		this.Type = _type;
		this.Meta = _meta;
		this.Damage = _damage;
		this.Rotation = _rotation;
		this.Texture = _texture;
		return this;
	}

	public int Type
	{
		get
		{
			return (int)(this.rawData & BlockValue.TypeMask);
		}
		set
		{
			// The value is ORed in unmasked, so it must lie in 0..4095 or it spills into the meta
			// bits.
			this.rawData = ((this.rawData & ~BlockValue.TypeMask) | (uint)value);
		}
	}

	public byte Meta
	{
		get
		{
			return (byte)((this.rawData & BlockValue.MetaMask) >> BlockValue.MetaShift);
		}
		set
		{
			// Meta must fit in four bits (0..15); larger values spill into the damage bits.
			this.rawData = ((this.rawData & ~BlockValue.MetaMask) | (uint)value << BlockValue.MetaShift);
		}
	}

	public byte Damage
	{
		get
		{
			byte b = (byte)((this.rawData & BlockValue.DamageMask) >> BlockValue.DamageShift);
			// Damage and the damage flag share bits 16-19, and a nibble of 15 means flagged, so it
			// reads back as damage 0; usable damage is 0..14.
			return (b != 15) ? b : (byte)0;
		}
		set
		{
			this.rawData = ((this.rawData & ~BlockValue.DamageMask) | (uint)value << BlockValue.DamageShift);
		}
	}

	public bool IsDamageFlagged
	{
		get
		{
			return (this.rawData & BlockValue.DamageFlagMask) >> BlockValue.DamageFlagShift == 15u;
		}
		set
		{
			// Setting false clears the whole nibble, which also sets Damage to 0.
			this.rawData = ((this.rawData & ~BlockValue.DamageFlagMask) | (uint)((value ? 15 : 0) << BlockValue.DamageFlagShift));
		}
	}

	public BlockFace Face
	{
		get
		{
			return (BlockFace)((this.rawData & BlockValue.FaceMask) >> BlockValue.FaceShift);
		}
		set
		{
			// Writing the face rewrites bits 24-27, so it also changes UvX and UvY.
			this.rawData = ((this.rawData & ~BlockValue.FaceMask) | (uint)((byte)value << BlockValue.FaceShift));
		}
	}

	public byte Rotation
	{
		get
		{
			return (byte)((this.rawData & BlockValue.RotationMask) >> BlockValue.RotationShift);
		}
		set
		{
			this.rawData = ((this.rawData & ~BlockValue.RotationMask) | (uint)value << BlockValue.RotationShift);
		}
	}

	public byte Texture
	{
		get
		{
			return (byte)((this.rawData & BlockValue.TextureMask) >> BlockValue.TextureShift);
		}
		set
		{
			this.rawData = ((this.rawData & ~BlockValue.TextureMask) | (uint)value << BlockValue.TextureShift);
		}
	}

	public int UvX
	{
		get
		{
			return (int)((byte)((this.rawData & BlockValue.UvXMask) >> BlockValue.UvXShift));
		}
		set
		{
			this.rawData = ((this.rawData & ~BlockValue.UvXMask) | (uint)(value << BlockValue.UvXShift));
		}
	}

	public int UvY
	{
		get
		{
			return (int)((byte)((this.rawData & BlockValue.UvYMask) >> BlockValue.UvYShift));
		}
		set
		{
			this.rawData = ((this.rawData & ~BlockValue.UvYMask) | (uint)(value << BlockValue.UvYShift));
		}
	}

	public bool UvEnabled
	{
		get
		{
			return (this.rawData & BlockValue.UvEnabledMask) >> BlockValue.UvEnabledShift != 0u;
		}
		set
		{
			this.rawData = ((this.rawData & ~BlockValue.UvEnabledMask) | (uint)((value ? 1 : 0) << BlockValue.UvEnabledShift));
		}
	}

	public int CompareStability(BlockValue _other)
	{
		// Looks up both blocks' materials by type in Block.Blocks and passes their StabilityGlue
		// values to GamePaths.Min.
		return GamePaths.Min(Block.Blocks[this.Type].Material.StabilityGlue, Block.Blocks[_other.Type].Material.StabilityGlue);
	}

	public ItemValue ToItemValue()
	{
		// Texture is carried over as blockinst; meta, damage and rotation are dropped.
		return new ItemValue
		{
			type = this.Type,
			blockinst = this.Texture
		};
	}

	public override int GetHashCode()
	{
		// Keeps only the type and texture bits, matching Equals; type 5 with texture 2 gives 5 | 2
		// << 29 = 1073741829.
		return (int)(this.rawData & (BlockValue.TypeMask | BlockValue.TextureMask));
	}

	public override bool Equals(object _other)
	{
		if (!(_other is BlockValue))
		{
			return false;
		}
		BlockValue other = (BlockValue)_other;
		return other.Type == this.Type && other.Texture == this.Texture;
	}

	public override string ToString()
	{
		// A flagged block shows d=0 here; see Damage.
		return string.Format("id={0} m={1} d={2} r={3} inst={4} uve={5} uvx={6} uvy={7}", new object[]
		{
			this.Type,
			this.Meta,
			this.Damage,
			this.Rotation,
			this.Texture,
			this.UvEnabled,
			this.UvX,
			this.UvY
		});
	}

	public static BlockValue Air;

	public uint rawData;

	public static uint TypeMask = 4095u;

	public static uint MetaMask = 61440u;

	public static int MetaShift = 12;

	public static uint DamageMask = 983040u;

	public static int DamageShift = 16;

	public static uint DamageFlagMask = 983040u;

	public static int DamageFlagShift = 16;

	public static uint FaceMask = 251658240u;

	public static int FaceShift = 24;

	public static uint RotationMask = 15728640u;

	public static int RotationShift = 20;

	public static uint UvXMask = 50331648u;

	public static int UvXShift = 24;

	public static uint UvYMask = 201326592u;

	public static int UvYShift = 26;

	public static uint UvEnabledMask = 268435456u;

	public static int UvEnabledShift = 28;

	public static uint TextureMask = 3758096384u;

	public static int TextureShift = 29;
}
