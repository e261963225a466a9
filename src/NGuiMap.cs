/*
 * Draws a zoomable, draggable map UI: the game's map texture is shown through a UV window centred
 * on a world x/z position, and a sprite is kept for each player and each player spawn point. Each
 * Update runs clampMapView to keep that window inside the texture, then updateSprites to create,
 * move and destroy markers and to place the selection marker. A left click stores a spawn-point
 * key in the local player's selectedSpawnPointKey, which GetSpawnPoint later turns into a world
 * position. init only succeeds once the world, local player and map texture exist, so several
 * entry points retry it. The same factorScale and ratios drive worldToMapPos, screenToWorldPos and
 * OnDrag, so markers, clicks and drags agree.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
 
public class NGuiMap : MonoBehaviour, INGuiButtonOnClick
{
	public Texture2D MaskTexture;
	public Transform transformSpritesParent;
	public Transform spriteSelected;
	public Transform btnZoomIn;
	public Transform btnZoomOut;
	public Transform prefabMapSpritePlayer;
	public Transform prefabMapSpriteOther;
	public Transform prefabMapSpriteSleepingBagPlayer;
	public Transform prefabMapSpriteSleepingBagOther;
	public Transform NGUICamera;
	protected GameManager gameManager;
	protected EntityPlayer localPlayer;
	protected World world;
	/// <summary>
	/// Ratios between the three sizes below, set in init; screenToWorldRatio is map units per world
	/// unit at factorScale 1.
	/// </summary>
	private float textureToWorldRatio;
	private float screenToTextureRatio;
	private float screenToWorldRatio;
	private float textureToScreenRatio;
	private UITexture uiMapTexture;
	/// <summary>
	/// Player markers are keyed by entity id, and sleeping-bag markers by the spawn point's hash in
	/// the upper 32 bits and the owner's id in the lower 32.
	/// </summary>
	private DictionarySave<long, MapSpriteEntry> mapSprites = new DictionarySave<System.Int64, MapSpriteEntry>();
	/// <summary>
	/// Keys seen during the current updateSprites pass; every other key in mapSprites has its
	/// sprite destroyed at the end of that pass.
	/// </summary>
	private System.Collections.Generic.HashSet<long> activeSpriteKeys = new System.Collections.Generic.HashSet<System.Int64>();
	private bool bInitialized;
	/// <summary>
	/// Map widget size in UI units, texture size in pixels, and world width the texture covers, so
	/// the map spans -1290 to 1290 on x and z.
	/// </summary>
	protected float MapOnScreenSize = 1124f;
	protected float MapTextureSize = 1280f;
	protected float MapDTMSize = 2580f;
	/// <summary>
	/// Zoom: the world span shown grows with it. The zoom buttons keep it between 0.1 and 0.6, and
	/// clampMapView's uvSize equals it.
	/// </summary>
	protected float factorScale = 0.6f;
	/// <summary>
	/// World x and z of the view centre; the y component holds world z.
	/// </summary>
	protected Vector2 mapMiddlePos = Vector2.zero;
	protected bool bDrawPlayer = true;
	protected bool bAllowSelecting = true;
    
    protected virtual void Awake()
    {
    }
 
    protected void Start()
    {
        // clampMapView uses uiMapTexture, so it runs only after init has succeeded.
        if (!this.bInitialized)
            this.init();
        if (!this.bInitialized)
            return;
        this.clampMapView();
    }
 
    protected void OnEnable()
    {
        if (!this.bInitialized)
            this.init();
        if (!this.bInitialized)
            return;
        // Each time the map is enabled it recentres on the local player, with world z going into
        // mapMiddlePos.y.
        this.mapMiddlePos = new Vector2(this.gameManager.World.GetLocalPlayer().transform.position.x, this.gameManager.World.GetLocalPlayer().transform.position.z);
    }
 
    protected virtual void Update()
    {
        // gameManager is read here before any init call, so this relies on OnEnable or Start
        // having run init, which sets gameManager before its own early return.
        if (this.gameManager.World == null || this.gameManager.World.GetLocalPlayer() == null || this.gameManager.MapTexture == null)
            return;
        if (!this.bInitialized)
            this.init();
        this.clampMapView();
        this.updateSprites();
        if (this.bAllowSelecting && Input.GetKeyDown(KeyCode.Mouse0))
        {
            Vector3 mousePos = this.screenToMapPos(Input.mousePosition);
            // updateSprites has just run, so every spawn point looked up below already has an
            // entry in mapSprites.
            foreach (KeyValuePair<int, EntityPlayer> entityPlayer in this.world.Players)
            {
                for (int index = 0; index < entityPlayer.Value.SpawnPoints.Count; ++index)
                {
                    // Same packed key as updateSprites: hash 3 and entity id 7 give 3 << 32 | 7 =
                    // 12884901895. The uint cast keeps a negative id from filling the upper half.
                    long key = (long) entityPlayer.Value.SpawnPoints[index].GetHashCode() << 32 | (long) (uint) entityPlayer.Value.EntityId;
                    Vector3 localPosition = this.mapSprites[key].sprite.transform.localPosition;
                    // A hit means being within 20 map units on both axes. break leaves only this
                    // player's loop, so a match on a later player overwrites the choice.
                    if (Mathf.Abs(localPosition.x - mousePos.x) < 20.0 && Mathf.Abs(localPosition.y - mousePos.y) < 20.0)
                    {
                        this.localPlayer.selectedSpawnPointKey = key;
                        break;
                    }
                }
            }
        }
        // Releasing the right button with the debug menu pref on teleports the local player to the
        // clicked spot, clamped to ±1290 on x and z, at height 180.
        if (!this.bAllowSelecting || !GamePrefs.GetBool(GamePrefsEnum.DebugMenuEnabled) || !Input.GetKeyUp(KeyCode.Mouse1))
            return;
        Vector3 worldPos = this.screenToWorldPos(Input.mousePosition);
        if (worldPos.x < -this.MapDTMSize / 2.0)
            worldPos.x = -this.MapDTMSize / 2f;
        if (worldPos.x > this.MapDTMSize / 2.0)
            worldPos.x = this.MapDTMSize / 2f;
        if (worldPos.z < -this.MapDTMSize / 2.0)
            worldPos.z = -this.MapDTMSize / 2f;
        if (worldPos.z > this.MapDTMSize / 2.0)
            worldPos.z = this.MapDTMSize / 2f;
        this.localPlayer.setPosition(worldPos.x, 180f, worldPos.z);
        this.localPlayer.Respawn(RespawnType.Teleport);
    }
 
    private void init()
    {
        // gameManager stays set even when the early return below leaves bInitialized false, so
        // callers can retry later.
        this.gameManager = (GameManager) UnityEngine.Object.FindObjectOfType(typeof (GameManager));
        if (this.gameManager.World == null || this.gameManager.World.GetLocalPlayer() == null || this.gameManager.MapTexture == null)
            return;
        this.world = this.gameManager.World;
        this.localPlayer = this.world.GetLocalPlayer();
        this.uiMapTexture = this.transform.Find("Map").GetComponent<UITexture>();
        this.uiMapTexture.material.SetTexture("_MaskTex", this.MaskTexture);
        this.uiMapTexture.material.SetTexture("_MainTex", this.gameManager.MapTexture);
        // Becoming the click delegate of both zoom buttons is what routes their clicks to
        // NGuiButtonOnClick.
        if (this.btnZoomIn != null && this.btnZoomIn.GetComponent<NGuiButtonOnClickHandler>() != null)
            this.btnZoomIn.GetComponent<NGuiButtonOnClickHandler>().OnClickDelegate = this;
        if (this.btnZoomOut != null && this.btnZoomOut.GetComponent<NGuiButtonOnClickHandler>() != null)
            this.btnZoomOut.GetComponent<NGuiButtonOnClickHandler>().OnClickDelegate = this;
        // With the default sizes, screenToWorldRatio is about 0.436 and textureToWorldRatio about
        // 0.496.
        this.screenToTextureRatio = this.MapOnScreenSize / this.MapTextureSize;
        this.screenToWorldRatio = this.MapOnScreenSize / this.MapDTMSize;
        this.textureToWorldRatio = this.MapTextureSize / this.MapDTMSize;
        this.textureToScreenRatio = this.MapTextureSize / this.MapOnScreenSize;
        this.bInitialized = true;
    }
 
    private void clampMapView()
    {
        // halfSpan is half the visible span in world units, and uvSize is the visible fraction of the
        // texture, which is factorScale because the ratios cancel. The UV rect origin is (middle -
        // halfSpan) mapped into 0..1. Each axis is pushed back so that origin >= 0 and origin + uvSize
        // <= 1.
        float halfSpan = this.MapOnScreenSize * 0.5f * (1f / this.screenToWorldRatio) * this.factorScale;
        float uvSize = this.MapOnScreenSize * this.textureToScreenRatio * this.factorScale / this.MapTextureSize;
        // With factorScale 0.6, halfSpan is 774 and uvSize is 0.6, so the centre is held between
        // -516 and 516 world units on each axis.
        if ((double) (this.mapMiddlePos.x - halfSpan) * this.textureToWorldRatio / this.MapTextureSize + 0.5 < 0.0)
        {
            this.mapMiddlePos = new Vector2(-0.5f * this.MapTextureSize / this.textureToWorldRatio + halfSpan, this.mapMiddlePos.y);
        }
        else
        {
            if ((double) (this.mapMiddlePos.x - halfSpan) * this.textureToWorldRatio / this.MapTextureSize + 0.5 + uvSize > 1.0)
                this.mapMiddlePos = new Vector2((0.5f - uvSize) * this.MapTextureSize / this.textureToWorldRatio + halfSpan, this.mapMiddlePos.y);
        }
        if ((double) (this.mapMiddlePos.y - halfSpan) * this.textureToWorldRatio / this.MapTextureSize + 0.5 < 0.0)
        {
            this.mapMiddlePos = new Vector2(this.mapMiddlePos.x, -0.5f * this.MapTextureSize / this.textureToWorldRatio + halfSpan);
        }
        else
        {
            if ((double) (this.mapMiddlePos.y - halfSpan) * this.textureToWorldRatio / this.MapTextureSize + 0.5 + uvSize > 1.0)
                this.mapMiddlePos = new Vector2(this.mapMiddlePos.x, (0.5f - uvSize) * this.MapTextureSize / this.textureToWorldRatio + halfSpan);
        }
        // Square UV window into the map texture, uvSize wide.
        this.uiMapTexture.uvRect = new Rect((this.mapMiddlePos.x - halfSpan) * this.textureToWorldRatio / this.MapTextureSize + 0.5f, (this.mapMiddlePos.y - halfSpan) * this.textureToWorldRatio / this.MapTextureSize + 0.5f, uvSize, uvSize);
    }
 
    protected virtual Vector3 getSpriteScale()
    {
        return new Vector3(30f, 30f, 1f);
    }
 
    /// <summary>
    /// Entries are created lazily and then reused, so the sprite objects persist across frames, and
    /// only their positions and rotations are rewritten.
    /// </summary>
    private void updateSprites()
    {
        this.activeSpriteKeys.Clear();
        foreach (KeyValuePair<int, EntityPlayer> entityPlayer in this.world.Players)
        {
            int playerId = entityPlayer.Value.EntityId;
            GameObject playerSprite = null;
            if (!this.mapSprites.ContainsKey(playerId))
            {
                // The local player's own marker is made only when bDrawPlayer is set. Otherwise no
                // entry is stored, and this branch runs again next frame.
                if (entityPlayer.Value.EntityId == this.gameManager.ss.myPlayerId && this.bDrawPlayer)
                {
                    playerSprite = NGUITools.AddChild(this.transformSpritesParent.gameObject, this.prefabMapSpritePlayer.gameObject);
                    // Depths stack the local player (20) over other players (2), the player's own
                    // sleeping bags (1) and other players' bags (0).
                    playerSprite.GetComponent<UISprite>().depth = 20;
                }
                if (entityPlayer.Value.EntityId != this.gameManager.ss.myPlayerId)
                {
                    playerSprite = NGUITools.AddChild(this.transformSpritesParent.gameObject, this.prefabMapSpriteOther.gameObject);
                    playerSprite.transform.GetComponent<UISprite>().depth = 2;
                }
                if (playerSprite)
                {
                    playerSprite.transform.localScale = this.getSpriteScale();
                    this.mapSprites[playerId] = new NGuiMap.MapSpriteEntry(playerSprite, false, Vector3i.zero, entityPlayer.Value.EntityId);
                }
            }
            else
                playerSprite = this.mapSprites[playerId].sprite;
            if (playerSprite != null)
            {
                playerSprite.transform.localPosition = this.worldToMapPos(entityPlayer.Value.transform.position);
                playerSprite.transform.localEulerAngles = new Vector3(0.0f, 0.0f, -entityPlayer.Value.RotationYaw);
                this.activeSpriteKeys.Add(playerId);
            }
            for (int index = 0; index < entityPlayer.Value.SpawnPoints.Count; ++index)
            {
                long spawnPointKey = (long) entityPlayer.Value.SpawnPoints[index].GetHashCode() << 32 | (long) (uint) entityPlayer.Value.EntityId;
                if (!this.mapSprites.ContainsKey(spawnPointKey))
                {
                    GameObject bedSprite = null;
                    if (entityPlayer.Value.EntityId == this.gameManager.ss.myPlayerId)
                    {
                        bedSprite = NGUITools.AddChild(this.transformSpritesParent.gameObject, this.prefabMapSpriteSleepingBagPlayer.gameObject);
                        bedSprite.GetComponent<UISprite>().depth = 1;
                    }
                    else
                    {
                        bedSprite = NGUITools.AddChild(this.transformSpritesParent.gameObject, this.prefabMapSpriteSleepingBagOther.gameObject);
                        bedSprite.GetComponent<UISprite>().depth = 0;
                    }
                    bedSprite.transform.localScale = this.getSpriteScale();
                    this.mapSprites[spawnPointKey] = new NGuiMap.MapSpriteEntry(bedSprite, true, entityPlayer.Value.SpawnPoints[index], -1);
                }
                // Bag positions are recomputed every frame, so they follow panning and zooming.
                this.mapSprites[spawnPointKey].sprite.transform.localPosition = this.worldToMapPos(entityPlayer.Value.SpawnPoints[index].ToVector3());
                this.activeSpriteKeys.Add(spawnPointKey);
            }
        }
        // The dictionary is left unchanged inside the foreach. RemoveAllMarked is then given a
        // callback that destroys each marked sprite and removes its key.
        foreach (long key in this.mapSprites.Keys)
        {
            if (!this.activeSpriteKeys.Contains(key))
                this.mapSprites.MarkToRemove(key);
        }
        this.mapSprites.RemoveAllMarked(new DictionarySave<long, NGuiMap.MapSpriteEntry>.DictionaryRemoveCallback((long _key) =>
        {
            UnityEngine.Object.Destroy(this.mapSprites[_key].sprite);
            this.mapSprites.Remove(_key);
        }));
        // A selection whose marker is gone, such as a removed spawn point, is reset to -1, and the
        // selection marker is hidden.
        bool active = this.localPlayer.selectedSpawnPointKey != -1L && this.mapSprites.ContainsKey(this.localPlayer.selectedSpawnPointKey);
        if (active)
        {
            this.spriteSelected.position = this.mapSprites[this.localPlayer.selectedSpawnPointKey].sprite.transform.position;
        }
        else
        {
            this.localPlayer.selectedSpawnPointKey = -1L;
        }
        this.spriteSelected.gameObject.SetActive(active);
    }
 
    private Vector3 worldToMapPos(Vector3 _worldPos)
    {
        // At factorScale 0.6, a point 100 world units east of the centre lands about 72.6 map
        // units to the right; world z becomes map y.
        return new Vector3((_worldPos.x - this.mapMiddlePos.x) * this.screenToWorldRatio / this.factorScale, (_worldPos.z - this.mapMiddlePos.y) * this.screenToWorldRatio / this.factorScale, -0.5f);
    }
 
    private Vector3 screenToMapPos(Vector3 _screenPos)
    {
        // Converts _screenPos mouse position into the map window's local units using the UI pixel ratio.
        // Screen Y is flipped because NGUI has Y increasing upward.
        Vector3 parentScreenPos = this.NGUICamera.camera.WorldToScreenPoint(NGUIWindowManager.Instance.GetWindow(EnumNGUIWindow.Map).parent.position);
        Vector3 localPosition = NGUIWindowManager.Instance.GetWindow(EnumNGUIWindow.Map).localPosition;
        float pixelRatioFactor = NGuiDragAndDropItemRoot.GetPixelRatioFactor(NGuiDragAndDropItemRoot.uiRoot);
        return new Vector3((_screenPos.x - parentScreenPos.x) * pixelRatioFactor - localPosition.x, -1f * (Screen.height - _screenPos.y - parentScreenPos.y) * pixelRatioFactor - localPosition.y, 0.0f);
    }
 
    private Vector3 screenToWorldPos(Vector3 _screenPos)
    {
        // This inverts worldToMapPos, so 72.6 map units at factorScale 0.6 gives back about 100
        // world units from the centre. The returned y is 0.
        Vector3 mapPos = this.screenToMapPos(_screenPos);
        return new Vector3(mapPos.x / this.screenToWorldRatio * this.factorScale + this.mapMiddlePos.x, 0.0f, mapPos.y / this.screenToWorldRatio * this.factorScale + this.mapMiddlePos.y);
    }
 
    public void NGuiButtonOnClick(Transform _t)
    {
        // A transform that is neither zoom button leaves factorScale unchanged.
        if (_t == this.btnZoomOut)
            this.factorScale = Mathf.Min(this.factorScale + 0.1f, 0.6f);
        if (!(_t == this.btnZoomIn))
            return;
        this.factorScale = Mathf.Max(this.factorScale - 0.1f, 0.1f);
    }
 
    protected void OnDrag(Vector2 delta)
    {
        float ratioFactor = NGuiDragAndDropItemRoot.GetPixelRatioFactor(NGuiDragAndDropItemRoot.uiRoot);
        // Dragging moves the centre against the drag, scaled by the UI pixel ratio into map units
        // and by zoom into world units, as screenToWorldPos does. Clamping happens in the next
        // clampMapView.
        this.mapMiddlePos -= delta * ratioFactor / this.screenToWorldRatio * this.factorScale;
    }
 
    public Vector3 GetSpawnPoint()
    {
        // This can run before Update, so it initialises and builds markers itself so that
        // spawn-point keys exist in mapSprites.
        if (!this.bInitialized)
        {
            this.init();
            if (this.bInitialized)
                this.updateSprites();
        }
        if (this.localPlayer == null)
            return Vector3.zero;
        // Zero is returned when the player has no spawn points and the selected key is -1 or has
        // no marker.
        if (this.localPlayer.selectedSpawnPointKey == -1L && this.localPlayer.SpawnPoints.Count == 0 || !this.mapSprites.ContainsKey(this.localPlayer.selectedSpawnPointKey) && this.localPlayer.SpawnPoints.Count == 0)
            return Vector3.zero;
        // The selected bag may belong to any player. Adding 0.5 on x and z moves the block
        // position to the block's centre.
        if (this.mapSprites.ContainsKey(this.localPlayer.selectedSpawnPointKey))
            return this.mapSprites[this.localPlayer.selectedSpawnPointKey].sleepingBagPosition.ToVector3() + new Vector3(0.5f, 0.0f, 0.5f);
        // Reached only with no valid selection and at least one own spawn point, so index 0
        // exists.
        return this.localPlayer.SpawnPoints[0].ToVector3() + new Vector3(0.5f, 0.0f, 0.5f);
    }
    /// <summary>
    /// One map marker: its sprite, whether it is a bag, the bag's block position (zero for players)
    /// and the owner id (-1 for bags).
    /// </summary>
    private class MapSpriteEntry
    {
        public GameObject sprite;
        public bool bSleepingBag;
        public Vector3i sleepingBagPosition;
        public int playerId;
 
        public MapSpriteEntry(GameObject _sprite, bool _bSleepingBag, Vector3i _sleepingBagPosition, int _playerId)
        {
            this.sprite = _sprite;
            this.bSleepingBag = _bSleepingBag;
            this.sleepingBagPosition = _sleepingBagPosition;
            this.playerId = _playerId;
        }
    }
}
