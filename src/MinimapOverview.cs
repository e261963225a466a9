/// <summary>
/// Draws a map texture into a rectangle, with the world origin at the rectangle's centre. It then
/// places a marker for each player and for each of that player's spawn points, the local player's
/// in yellow and the rest in grey.
/// </summary>
public class MinimapOverview
{
    private UnityEngine.Texture2D mapTexture;
    private float scale;

    public MinimapOverview (UnityEngine.Texture2D _mapTexture, float _scale)
    {
        mapTexture = _mapTexture;
        scale = _scale;
    }

    public void OnGUI (UnityEngine.Rect _rect, LivingEntity _playerEntity)
    {
        // OnGUI runs for several event types per frame, so drawing happens only on Repaint.
        if (UnityEngine.Event.current.type.Equals(UnityEngine.EventType.Repaint))
        {
            if (mapTexture)
                UnityEngine.Graphics.DrawTexture(_rect, mapTexture);

            //Player drawing
            if (_playerEntity == null)
                return;

            foreach (var value in _playerEntity.GameWorld.Players)
            {
                UnityEngine.Color iconColor = UnityEngine.Color.grey;

                if ((UnityEngine.Object)_playerEntity == (UnityEngine.Object)value.Value)
                    iconColor = UnityEngine.Color.yellow;

                float x;
                float y;

                // World X maps right and world Z maps up; z is negated because GUI y grows
                // downward. With scale 0.5, PosX 100 and PosZ 40 in a 200 by 200 rect at the
                // origin, the icon lands at (150, 80).
                x = value.Value.PosX * scale;
                y = -value.Value.PosZ * scale;
                Minimap.DrawItem((int)(_rect.x + _rect.width / 2 + x), (int)(_rect.y + _rect.height / 2 + y), value.Value.transform, 2, MinimapItemTyp.Player, null, null, null, iconColor, false, UnityEngine.Color.yellow);

                for (int j = 0; j < value.Value.SpawnPoints.Count; j++)
                {
                    x = value.Value.SpawnPoints[j].x * scale;
                    y = -value.Value.SpawnPoints[j].z * scale;
                    Minimap.DrawItem((int)(_rect.x + _rect.width / 2 + x), (int)(_rect.y + _rect.height / 2 + y), value.Value.transform, 2, MinimapItemTyp.SpawnPoint, null, null, null, iconColor, false, UnityEngine.Color.yellow);
                }
            }
        }
    }
}
