/*
 * Tile entity state for a lockable door: a locked flag, an owner id, a password hash and a list of
 * users admitted by that password, layered on a loot container. Setters and CheckPassword call
 * setModified so changes are saved. write appends this state after the base data with a version
 * number, and read checks that number before reading the same fields in the same order.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class TileEntitySecureDoorBase : TileEntityLootContainer, ISecureTileEntity
{
    private const int cVersion = 1;
    private bool isLocked;
    private string owner;
    private List<string> allowedUsers;
    /// <summary>
    /// Holds the HashPassword result, not the plain text; empty means no password is set.
    /// </summary>
    private string password;
    private bool isPickproofLocked;

    public TileEntitySecureDoorBase(Chunk _chunk)
      : base(_chunk)
    {
        this.allowedUsers = new List<string>();
        this.isLocked = false;
        this.owner = string.Empty;
        this.password = string.Empty;
        this.isPickproofLocked = false;
    }

    public bool IsLocked()
    {
        return this.isLocked;
    }

    public void SetLocked(bool _isLocked)
    {
        this.setModified();
        this.isLocked = _isLocked;
    }

    public void SetOwner(string _steamID)
    {
        this.setModified();
        this.owner = _steamID;
    }

    public string GetOwner()
    {
        return this.owner;
    }

    public bool IsUserAllowed(string _steamID)
    {
        // True for ids in allowedUsers and for the owner's id.
        if (this.allowedUsers.Contains(_steamID) || !(_steamID != this.owner))
            return true;
        return false;
    }

    public bool IsOwner(string _steamID)
    {
        return _steamID == this.owner;
    }

    public bool HasPassword()
    {
        return this.password != null && !this.password.IsEmpty();
    }

    public bool CheckPassword(string _password, string _steamID, out bool changed)
    {
        changed = false;
        // For the owner, a password whose hash differs replaces the stored hash and clears every
        // admitted user, and changed reports this. The owner is accepted either way.
        if (_steamID == this.owner)
        {
            if (Helpers.HashPassword(_password) != this.password)
            {
                changed = true;
                this.password = Helpers.HashPassword(_password);
                this.allowedUsers.Clear();
                this.setModified();
            }
            return true;
        }
        // Any other user needs a matching hash and is then added to allowedUsers.
        if (!(Helpers.HashPassword(_password) == this.password))
            return false;
        this.allowedUsers.Add(_steamID);
        this.setModified();
        return true;
    }

    public override void read(BinaryReader _br, bool _bNetworkRead)
    {
        base.read(_br, _bNetworkRead);
        // A version of 0 or lower means no door data follows, leaving the constructor defaults in
        // place.
        if (_br.ReadInt32() <= 0)
            return;
        this.isPickproofLocked = _br.ReadBoolean();
        this.isLocked = _br.ReadBoolean();
        this.owner = _br.ReadString();
        int count = _br.ReadInt32();
        // The list is replaced rather than appended to, so earlier entries are dropped.
        this.allowedUsers = new List<string>();
        for (int index = 0; index < count; ++index)
            this.allowedUsers.Add(_br.ReadString());
        this.password = _br.ReadString();
    }

    public override void write(BinaryWriter _bw, bool _bNetwork)
    {
        base.write(_bw, _bNetwork);
        // Field order after the version must mirror read: pickproof flag, locked flag, owner, user
        // count, users, then password.
        _bw.Write(cVersion);
        _bw.Write(this.isPickproofLocked);
        _bw.Write(this.isLocked);
        _bw.Write(this.owner);
        _bw.Write(this.allowedUsers.Count);
        for (int index = 0; index < this.allowedUsers.Count; ++index)
            _bw.Write(this.allowedUsers[index]);
        _bw.Write(this.password);
    }

    public int GetEntityID()
    {
        return this.entityId;
    }
}
