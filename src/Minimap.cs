/*
 * Draw calls CheckUpdateMap every GUI pass. That check runs at most twice a second until every
 * chunk from the world's MinChunk to MaxChunk is cached. It then fixes the block bounds, allocates
 * the texture, paints it once through UpdateMap and caches the local player. Draw then lays out
 * the flag, team areas, spawn points and players inside a GUI group through the two DrawItem
 * overloads. Selections set by DrawPlayerSelected or DrawSpawnPointSelected last for one Draw call
 * only. GetMinimapItem hit-tests against the screen offsets stored by the latest Draw, so Draw
 * must have run first.
 */
using System.Diagnostics;
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Builds an overhead texture of the world once all chunks are loaded, then draws overlays on it
/// each GUI pass and maps clicks back to spawn points or teammates. EntityBase.NoEntityId serves
/// as the "none" value for entity ids.
/// </summary>
public class Minimap
{
    /// <summary>
    /// Null until CheckUpdateMap succeeds; then MapWidth by MapHeight pixels, with each block
    /// painted as an m_iScale by m_iScale square.
    /// </summary>
    private Texture2D m_Map;
    private World m_World;
    /// <summary>
    /// Pixels per block side, used both when painting the texture and when placing overlays and hit
    /// boxes.
    /// </summary>
    private int m_iScale;
    /// <summary>
    /// Chunk bounds copied from the world; UpdateMap paints only the chunks strictly between them,
    /// skipping the outer ring.
    /// </summary>
    private Vector2i m_chunkMin;
    private Vector2i m_chunkMax;
    /// <summary>
    /// First block of chunk MinChunk+1 (inclusive) and first block of chunk MaxChunk (exclusive).
    /// With MinChunk.x 0, MaxChunk.x 4 and 16 blocks per chunk, this gives blocks 16 to 64, i.e. 48
    /// columns.
    /// </summary>
    private Vector2i m_MinBlock;
    private Vector2i m_MaxBlock;
    /// <summary>
    /// Screen position passed to the last Draw call; GetMinimapItem needs it because Draw's own
    /// overlays use group-relative coordinates.
    /// </summary>
    private int m_iOffsetX;
    private int m_iOffsetY;
    public int MapWidth;
    public int MapHeight;
    /// <summary>
    /// Subtracted from x and added to y in both DrawItem and GetMinimapItem, so drawn items and
    /// their hit boxes shift together.
    /// </summary>
    private int m_iOffsetMoveX;
    private int m_iOffsetMoveY;
    private List<Vector3> m_TeamPoints1;
    private List<Vector3> m_TeamPoints2;
    /// <summary>
    /// Indexed by team number, so it has cNumberOfTeams+1 lists; index 0 holds the spawn points
    /// Draw shows to every team.
    /// </summary>
    private List<Vector3i>[] m_SpawnPoints;
    /// <summary>
    /// Set once the texture is built; after that CheckUpdateMap returns true at once, and before it
    /// GetMinimapItem reports no hit.
    /// </summary>
    public bool bMapUpdated = false;
    private Texture2D m_textureBaseFriend;
    private Texture2D m_textureFlag;
    private int m_MyPlayerId;
    private EntityPlayer m_MyPlayer;
    /// <summary>
    /// Both selections are reset at the end of every Draw, so a caller must set them again each
    /// pass before calling Draw.
    /// </summary>
    private int m_PlayerIdSelected = EntityBase.NoEntityId;
    private Vector3i m_SpawnPointSelected = Vector3i.zero;
    /// <summary>
    /// Time.time of the last load check, used to throttle CheckUpdateMap.
    /// </summary>
    private float m_fMapLastChanged = 0;
    private int m_EntityIdHasFlag = EntityBase.NoEntityId;

    /// <summary>
    /// Resources.Load with an "as" cast leaves a texture null if the asset is missing or not a
    /// Texture2D.
    /// </summary>
    public Minimap(int _myPlayerId, World _world, int _scale)
    {
        m_MyPlayerId = _myPlayerId;
        m_World = _world;
        m_iScale = _scale;

        m_textureBaseFriend = Resources.Load("Textures/minimapitembackground") as Texture2D;
        m_textureFlag = Resources.Load("Textures/minimapflag") as Texture2D;

        m_SpawnPoints = new List<Vector3i>[(int)Constants.cNumberOfTeams + 1];
        for (int _i = 0; _i < m_SpawnPoints.Length; _i++)
        {
            m_SpawnPoints[_i] = new List<Vector3i>();
        }
    }

    /// <summary>
    /// Only indices 1 and 2 are read, so the array needs at least three entries. The lists are kept
    /// by reference, so later changes to them show up on the next Draw.
    /// </summary>
    public void SetTeamPoints(List<Vector3>[] _teamPoints)
    {
        m_TeamPoints1 = _teamPoints[1];
        m_TeamPoints2 = _teamPoints[2];
    }

    public void SetEntityThatHasFlag(int _entityId)
    {
        m_EntityIdHasFlag = _entityId;
    }

    /// <summary>
    /// Blends each base pixel toward the overlay pixel by the overlay's alpha: alpha 0 keeps the
    /// base, 1 takes the overlay, 0.5 averages them. The overlay must have at least as many pixels
    /// as the base.
    /// </summary>
    private Texture2D CombineTextures(Texture2D _texture, Texture2D _textureOverlay)
    {
        int _w = _texture.width;
        int _h = _texture.height;
        Texture2D _tex = new Texture2D(_w, _h, TextureFormat.RGBA32, false);
        Color[] _baseColors = _texture.GetPixels();
        Color[] _colors = _textureOverlay.GetPixels();
        Color[] _blendedColos = new Color[_baseColors.Length];
        int _len = _baseColors.Length;

        for (int i = 0; i < _len; ++i)
        {
            _blendedColos[i] = Color.Lerp(_baseColors[i], _colors[i], _colors[i].a);
        }
        _tex.SetPixels(_blendedColos);
        _tex.Apply(false);
        return _tex;
    }

    public void UpdateMap()
    {
        Stopwatch timer = new Stopwatch();
        timer.Start();

        Texture2D _textureUsed = m_World.MapBlockToTexture(BlockValue.Air);
        int textureWidth = _textureUsed.width;
        int textureHeight = _textureUsed.height;
        Rect _rectGrass = Chunk2.MapBlockToUVRect(BlockValue.Air, BlockFace.North);
        _rectGrass.x *= textureWidth;
        _rectGrass.y *= textureHeight;
        _rectGrass.width *= textureWidth;
        _rectGrass.height *= textureHeight;
        float _textureCutWidth = _rectGrass.width / m_iScale;
        float _textureCutHeight = _rectGrass.height / m_iScale;

        // Starting at min+1 and stopping before max matches m_MinBlock and m_MaxBlock, so every
        // painted pixel falls inside the texture.
        for (int chunkX = m_chunkMin.x + 1; chunkX < m_chunkMax.x; chunkX++)
        {
            for (int chunkZ = m_chunkMin.y + 1; chunkZ < m_chunkMax.y; chunkZ++)
            {
                Chunk _chunk = m_World.GetChunk(chunkX, 0, chunkZ);
                if (_chunk == null)
                    continue;
                bool inPlayField = m_World.IsInPlayfield(_chunk);
                List<TileEntity> _TileEntities = _chunk.GetTileEntities();
                // Flat column index. It increments with blockX innermost, so its order must match
                // the blockZ-outer, blockX-inner loop nesting.
                int _Count = 0;
                for (int blockZ = 0; blockZ < Chunk2.ChunkBlockZDim; blockZ++)
                {
                    for (int blockX = 0; blockX < Chunk2.ChunkBlockXDim; blockX++)
                    {
                        int heigth = _chunk.HeightMap(blockX, blockZ);
                        BlockValue _block = _chunk.GetBlock(_Count++, heigth);
                        int _typeId = _chunk.GetBlock(_Count - 1, heigth).Type;
                        // Type 0 paints nothing, so those pixels keep the texture's initial
                        // contents.
                        if (_typeId == 0) // special case for air means transparent
                            continue;
                        Block _blockRight = Block.Blocks[_typeId];
                        // Uses the atlas color of the block's top-face texture as the column's map
                        // color.
                        Color _textureColor = BlockDescriptions.descriptionsList[_blockRight.Shape.MeshIndex].textureAtlas.uvMapping[_blockRight.GetTextureIdFor(_block, BlockFace.Top)].color;
                        _textureColor.a = 0.8f;

                        // Darkens by height above water: a column 40 blocks above water loses 0.2
                        // on each channel. Columns below water get brighter instead.
                        _textureColor.r -= (heigth - Chunk2.WaterLevel) / 200.0f;
                        _textureColor.g -= (heigth - Chunk2.WaterLevel) / 200.0f;
                        _textureColor.b -= (heigth - Chunk2.WaterLevel) / 200.0f;
                        if (!inPlayField) // if not inside playfield texture is gray
                        {
                            // Standard luminance weights; red is then doubled and clamped to 1, so
                            // chunks outside the playfield show as reddish gray.
                            float _grayscale = _textureColor.r * .3f + _textureColor.g * .59f + _textureColor.b * .11f; // grayscale conversion
                            _textureColor = new Color(Mathf.Min(_textureColor.r * 2, 1), _grayscale, _grayscale, _textureColor.a); 
                        }
                        // Block offset from m_MinBlock. Texture rows count from the bottom, which
                        // is why DrawItem flips z with MapHeight minus z times scale for the
                        // top-down GUI.
                        int x = chunkX * Chunk2.ChunkBlockXDim + blockX - m_MinBlock.x;
                        int z = chunkZ * Chunk2.ChunkBlockZDim + blockZ - m_MinBlock.y;
                        for (int _x = 0; _x < m_iScale; _x++)
                        {
                            for (int _z = 0; _z < m_iScale; _z++)
                            {
                                m_Map.SetPixel(x * m_iScale + _x, z * m_iScale + _z, _textureColor);
                            }
                        }
                    }
                }
            }
        }
        // Uploads all SetPixel changes in one call; without it the drawn texture would not show
        // them.
        m_Map.Apply();
        timer.Stop();
        UnityEngine.Debug.Log("Minimap took " + timer.ElapsedMilliseconds + "ms");
    }

    /// <summary>
    /// Cubing the distance and comparing with 1000 means a sum of at most 9 passes. For example,
    /// 3+4+2=9 gives 729 (true), while 10 gives 1000 (false).
    /// </summary>
    bool InRangeManhattan(int x0, int y0, int z0, int x1, int y1, int z1)
    {
        // Manhattan distance
        int _dist = Mathf.Abs(x0 - x1)
                  + Mathf.Abs(y0 - y1)
                  + Mathf.Abs(z0 - z1);
        return (_dist * _dist * _dist) < 1000;
    }

    public bool CheckUpdateMap()
    {
        if (!bMapUpdated)
        {
            // Throttles the chunk scan to once per half second while the map is still unbuilt.
            if (Time.time - m_fMapLastChanged < 0.5f)
                return false;
            m_fMapLastChanged = Time.time;

            // All-zero bounds are treated as world extents not yet known.
            if (m_World.MinChunk == Vector2i.zero && m_World.MaxChunk == Vector2i.zero)
                return false;
            // Holding the cache's sync root keeps chunks from changing during the scan. Both
            // bounds are inclusive, and one missing chunk aborts the build.
            lock (m_World.ChunkCache.GetSyncRoot())
            {
	            // check if all chunks are loaded
    	        for (int _i = m_World.MinChunk.x; _i <= m_World.MaxChunk.x; _i++)
        	    {
            	    for (int _j = m_World.MinChunk.y; _j <= m_World.MaxChunk.y; _j++)
                	{
	                    if (m_World.ChunkCache.GetChunk(_i, _j) == null)
    	                    return false;
        	        }
	            }
            }
            m_MinBlock = new Vector2i((m_World.MinChunk.x + 1) * Chunk2.ChunkBlockXDim, (m_World.MinChunk.y + 1) * Chunk2.ChunkBlockZDim);
            m_MaxBlock = new Vector2i(m_World.MaxChunk.x * Chunk2.ChunkBlockXDim, m_World.MaxChunk.y * Chunk2.ChunkBlockZDim);
            m_chunkMax = m_World.MaxChunk;
            m_chunkMin = m_World.MinChunk;

             // Continuing the example, 48 columns at scale 2 give a MapWidth of 96.
             MapWidth = (m_MaxBlock.x - m_MinBlock.x) * m_iScale;
             MapHeight = (m_MaxBlock.y - m_MinBlock.y) * m_iScale;
            m_Map = new Texture2D(MapWidth, MapHeight);
            UpdateMap();

            // Cached once; Draw and GetMinimapItem read TeamNumber from it without checking for
            // null.
            m_MyPlayer = m_World.Players[m_MyPlayerId];
            bMapUpdated = true;
        }
        return true;
    }

    public void DrawPlayerSelected(int _playerId)
    {
        m_PlayerIdSelected = _playerId;
    }

    public void DrawSpawnPointSelected(Vector3i _spawnPoint)
    {
        m_SpawnPointSelected = _spawnPoint;
    }

    /// <summary>
    /// draw the minimap at given coordinates
    /// </summary>
    /// <param name="_x">coordinate where to draw minimap</param>
    /// <param name="_y">coordinate where to draw minimap</param>
    public bool Draw(int _x, int _y)
    {
        m_iOffsetX = _x;
        m_iOffsetY = _y;

        // Offsets are stored before this check, so a failed check still records them but draws
        // nothing.
        if (!CheckUpdateMap())
            return false;

        Rect _rectGui = new Rect(_x, _y, MapWidth, MapHeight);
        // The texture is drawn only during Repaint, while the GUIHelper overlays below run for
        // every event type.
        if (Event.current.type.Equals(EventType.Repaint))
            GUI.DrawTexture(_rectGui, m_Map, ScaleMode.ScaleToFit);

        // Inside the group, coordinates are relative to the map corner, hence resetting _x and _y
        // to 0.
        GUIHelper.BeginGroup(_rectGui);

        _x = 0;
        _y = 0;

        EntityBase _entity = null;
        // draw flag
        if (m_EntityIdHasFlag != EntityBase.NoEntityId)
        {
            _entity = m_World.GetEntity(m_EntityIdHasFlag);
            if (_entity != null)
                DrawItem(_x, _y, _entity.transform, _entity.transform.position, MinimapItemTyp.Flag, m_textureFlag, Color.cyan, false, Color.white);
        }
        // draw team area
        if(m_TeamPoints1 != null)
        {
            foreach (Vector3 _v3 in m_TeamPoints1)
            {
                DrawItem(_x, _y, null, _v3, MinimapItemTyp.TeamArea, null, Constants.cTeamColors[1], false, Color.white);
            }
        }
        if (m_TeamPoints2 != null)
        {
            foreach (Vector3 _v3 in m_TeamPoints2)
            {
                DrawItem(_x, _y, null, _v3, MinimapItemTyp.TeamArea, null, Constants.cTeamColors[2], false, Color.white);
            }
        }

        // draw spawn points
        if (m_SpawnPoints != null)
        {
            for (int _teamNo = 0; _teamNo < m_SpawnPoints.Length; _teamNo++)
            {
                // Only neutral (team 0) spawn points and the local player's own team's points are
                // shown.
                if (_teamNo == 0 || _teamNo == m_MyPlayer.TeamNumber)
                {
                    foreach (Vector3i _v3 in m_SpawnPoints[_teamNo])
                    {
                        DrawItem(_x, _y, null, new Vector3(_v3.x, _v3.y, _v3.z), MinimapItemTyp.SpawnPoint, Constants.cTeamPointsTexture[_teamNo], Constants.cTeamColors[_teamNo], _v3 == m_SpawnPointSelected, m_MyPlayer.GetTeamColor());
                    }
                }
            }
        }

        // draw players
        foreach (KeyValuePair<int, EntityPlayer> _pair in m_World.Players)
        {
            EntityPlayer _player = _pair.Value;
            MinimapItemTyp _type = MinimapItemTyp.Enemy;
            // Team 0 players are never treated as friends, even when the local player is also on
            // team 0.
            if (_player.TeamNumber > 0 && _player.TeamNumber == m_MyPlayer.TeamNumber)
                _type = MinimapItemTyp.Friend;
            if (m_MyPlayerId == _player.EntityId)
                _type = MinimapItemTyp.Player;

            // enemies are only shown inside the own team area
            bool bInTeamArea = (_type != MinimapItemTyp.Enemy);
            // An enemy is drawn only when it lies within half of ExplosionForce on both x and z of
            // one of the local team's points. This is the same square that DrawItem fills for a
            // TeamArea.
            if (bInTeamArea == false && _type == MinimapItemTyp.Enemy)
            {
                bInTeamArea = false;
                List<Vector3> _teampoints = null;
                if(m_MyPlayer.TeamNumber == 1)
                    _teampoints = m_TeamPoints1;
                else if (m_MyPlayer.TeamNumber == 2)
                    _teampoints = m_TeamPoints2;
                if(_teampoints != null)
                {
                    foreach (Vector3 _teampoint in _teampoints)
                    {
                        float _distX = Mathf.Abs(_player.PosX - _teampoint.x);
                        float _distZ = Mathf.Abs(_player.PosZ - _teampoint.z);
                        if (_distX < Block.ExplosionForce / 2 && _distZ < Block.ExplosionForce / 2)
                        {
                            bInTeamArea = true;
                            break;
                        }
                    }
                }
            }
            if (bInTeamArea)
            {
                DrawItem(_x, _y, _player.transform, _player.transform.position, _type, null, _player.GetTeamColor(), m_PlayerIdSelected == _player.EntityId, _player.GetTeamColor());
            }
        }

        GUIHelper.EndGroup();
        // Clearing after drawing makes a selection last a single pass.
        m_SpawnPointSelected = Vector3i.zero;
        m_PlayerIdSelected = EntityBase.NoEntityId;
        return true;
    }

    /// <summary>
    /// Converts a world position to group pixels. Example with m_MinBlock.x 16, block x 21, scale 2
    /// and MapHeight 96: _xItem is 5, giving x = 10+1 = 11. A z offset of 5 gives y = 96-10+1 = 87.
    /// </summary>
    private void DrawItem(int _x, int _y, Transform _transformItem, Vector3 _position, MinimapItemTyp _type, Texture2D _itemTexture, Color _teamColor, bool _bDrawSelected, Color _selColor)
    {
        //x & z coordinates to minimap pixel translation for entity
        int _xItem = GamePaths.RoundValue(_position.x) - m_MinBlock.x;
        int _zItem = GamePaths.RoundValue(_position.z) - m_MinBlock.y;

        float _xpos = _x + _xItem * m_iScale - m_iOffsetMoveX + m_iScale / 2;
        float _ypos = _y + MapHeight - _zItem * m_iScale + m_iOffsetMoveY + m_iScale / 2;
        DrawItem((int)_xpos, (int)_ypos, _transformItem, m_iScale, _type, _itemTexture, m_textureFlag, m_textureBaseFriend, _teamColor, _bDrawSelected, _selColor);

    }

    /// <summary>
    /// Static so it can be called without a Minimap, with all textures passed in. Player, Friend
    /// and Enemy need a non-null transform, whose forward x/z sets the arrow or triangle direction.
    /// </summary>
    static public void DrawItem(int _xpos, int _ypos, Transform _transform, int _scale, MinimapItemTyp type, Texture2D _itemTexture, Texture2D textureFlag, Texture2D _textureBack, Color color, bool _bDrawSelected, Color _selColor)
    {
        float _xpos2 = _xpos;
        float _ypos2 = _ypos;
        if (type == MinimapItemTyp.Player || type == MinimapItemTyp.Enemy || type == MinimapItemTyp.Friend)
        {
            if (_textureBack && Event.current.type.Equals(EventType.Repaint))
                GUI.DrawTexture(new Rect(_xpos2 - _textureBack.width / 2, _ypos2 - _textureBack.height / 2, _textureBack.width, _textureBack.height), _textureBack, ScaleMode.ScaleToFit);
            if (type == MinimapItemTyp.Player)
                GUIHelper.DrawArrow(new Vector2(_xpos2, _ypos2), new Vector2(_transform.forward.x, _transform.forward.z), 6f, color);
            else
                GUIHelper.DrawTriangle(new Vector2(_xpos2, _ypos2), new Vector2(_transform.forward.x, _transform.forward.z), 6f, color);

            if (_textureBack && _bDrawSelected)
                GUIHelper.DrawRect(new Rect(_xpos2 - _textureBack.width / 2, _ypos2 - _textureBack.height / 2, _textureBack.width, _textureBack.height), _selColor);
        }
        else if (type == MinimapItemTyp.TeamArea)
        {
			// A square ExplosionForce blocks wide, scaled to pixels and centered on the point,
			// with alpha 0.2 fill and 0.4 border.
			float _sizeBlock = Block.ExplosionForce;
            Color _color = color;
            _color.a = 0.2f;
            Color _border = color;
            _border.a = 0.4f;
			GUIHelper.DrawFilledRect(new Rect(_xpos2 - _sizeBlock * _scale / 2.0f, _ypos2 - _sizeBlock * _scale / 2.0f, _sizeBlock * _scale, _sizeBlock * _scale), _color, true, _border);
        }
        else if (type == MinimapItemTyp.SpawnPoint)
        {
            // With scale 2, the spawn box starts 2 pixels left of and above the point and spans 10
            // pixels. The selection box starts 4 pixels out and spans 14.
            GUIHelper.DrawRect(new Rect(_xpos2 - (2 * _scale) / 2, _ypos2 - (2 * _scale) / 2, (5 * _scale), (5 * _scale)), color);
            if (_bDrawSelected)
                GUIHelper.DrawRect(new Rect(_xpos2 - (3 * _scale) / 2 - 1, _ypos2 - (3 * _scale) / 2 - 1, (7 * _scale), (7 * _scale)), _selColor);
        }
        else if (type == MinimapItemTyp.Flag)
        {
            if (Event.current.type.Equals(EventType.Repaint))
				GUI.DrawTexture(new Rect(_xpos2 - textureFlag.width / 2, _ypos2 - textureFlag.height / 2, textureFlag.width, textureFlag.height), textureFlag, ScaleMode.ScaleToFit, true);
        }
        return;
    }

    /// <summary>
    /// _teamNo must be within 0 to cNumberOfTeams or the array index throws.
    /// </summary>
    public bool GetFirstSpawnPointForTeam(int _teamNo, out Vector3i _spawnPoint)
    {
        if (m_SpawnPoints[_teamNo].Count > 0)
        {
            _spawnPoint = m_SpawnPoints[_teamNo][0];
            return true;
        }
        _spawnPoint = Vector3i.zero;
        return false;
    }

    /// <summary>
    /// Click coordinates are in the same screen space as Draw's _x and _y. Spawn points are checked
    /// before players, and the first hit wins.
    /// </summary>
    public bool GetMinimapItem(int _clickX, int _clickY, out MinimapItemTyp _itemType, out Vector3i _spawnPoint, out int _playerId)
    {
        _itemType = MinimapItemTyp.None;
        _spawnPoint = Vector3i.zero;
        _playerId = 0;

        if (!bMapUpdated)
            return false;
        // check spawn points
        if (m_SpawnPoints != null)
        {
            for (int _teamNo = 0; _teamNo < m_SpawnPoints.Length; _teamNo++)
            {
                foreach (Vector3i _v3 in m_SpawnPoints[_teamNo])
                {
                    //x & z coordinates to minimap pixel translation
                    int _xItem = _v3.x - m_MinBlock.x;
                    int _zItem = _v3.z - m_MinBlock.y;

                    // The box starts half a scale step up and to the left of the block's pixel and
                    // spans 5 times the scale, using the same y flip as drawing.
                    float _xpos = m_iOffsetX + _xItem * m_iScale - m_iOffsetMoveX - m_iScale / 2;
                    float _ypos = m_iOffsetY + MapHeight - _zItem * m_iScale + m_iOffsetMoveY - m_iScale / 2;
                    if (_clickX >= _xpos && _clickY >= _ypos && _clickX <= _xpos + 5 * m_iScale && _clickY <= _ypos + 5 * m_iScale)
                    {
                        _itemType = MinimapItemTyp.SpawnPoint;
                        _spawnPoint = _v3;
                        return true;
                    }
                }
            }
        }

        // check players
        foreach (KeyValuePair<int, EntityPlayer> _pair in m_World.Players)
        {
            EntityPlayer _player = _pair.Value;
            // Only teammates on a nonzero team can be hit, and the local player counts as one.
            if (_player.TeamNumber > 0 && _player.TeamNumber == m_MyPlayer.TeamNumber)
            {
                //x & z coordinates to minimap pixel translation
                int _xItem = GamePaths.RoundValue(_player.transform.position.x) - m_MinBlock.x;
                int _zItem = GamePaths.RoundValue(_player.transform.position.z) - m_MinBlock.y;

                // The hit box is the friend background texture's size, centered on the block's
                // pixel.
                float _xpos = m_iOffsetX + _xItem * m_iScale - m_iOffsetMoveX - m_textureBaseFriend.width / 2;
                float _ypos = m_iOffsetY + MapHeight - _zItem * m_iScale + m_iOffsetMoveY - m_textureBaseFriend.height / 2;
                if (_clickX >= _xpos && _clickY >= _ypos && _clickX <= _xpos + m_textureBaseFriend.width && _clickY <= _ypos + m_textureBaseFriend.height)
                {
                    _itemType = MinimapItemTyp.Friend;
                    _playerId = _player.EntityId;
                    return true;
                }
            }
        }
        return false;
    }
}
