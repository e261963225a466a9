using UnityEngine;

/// <summary>
/// The game's fixed settings.
/// </summary>
public class Constants
{
	/// <summary>
	/// False: this is a development build, with the debug menu, the console and path debugging.
	/// </summary>
	public static bool IS_RELEASE = false;

	/// <summary>
	/// The game's web site, here this machine.
	/// </summary>
	public static string cURLPrefix = "http://localhost";

	public static int cDefaultPort = 25000;

	public static int cLevelServerPort = 25001;

	public static string cMasterServerGameType = "VoxelSurvival";

	public static Vector2i cMinResolution = new Vector2i(800, 600);

	public static int cNumberOfTeams = 2;

	public static int cStartTeamTickets = 100;

	public static Color[] cTeamColors = new Color[] { Color.white, Color.red, Color.blue };

	public static string[] cTeamName = new string[] { "None", "Red", "Blue" };

	public static Texture2D[] cTeamPointsTexture = new Texture2D[cNumberOfTeams + 1];

	public static int cMaxBlockDamage = 14;

	public static float cItemDroppedLifetime = 60f;

	public static int cMaxEntitiesPerMobSpawner = 5;

	public static int cDistanceRandomDisplayUpdates = 16;

	public static int cPosInventoryYSub = 60;

	public static int cDefaultCameraFieldOfView = 60;

	public static int cLayerDefault = 0;

	public static int cLayerIgnoreRaycast = 2;

	public static int LayerTerrain = 8;

	public static int cLayerHoldingItem = 10;

	public static bool bEnableVertexDistortion = true;
}
