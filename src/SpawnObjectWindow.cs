/*
 * Server-only window that places objects where the screen centre points. DrawWindow lays out one
 * button per user-instantiable entity class in two columns, plus buttons for a player start point
 * and an entity spawner. Each handler asks GetLookAtSpawner for a raycast hit and acts only when
 * the result is not Vector3.zero. OnOpen sizes the window from the number of spawnable classes so
 * that all rows fit.
 */
using UnityEngine;

public class SpawnObjectWindow : BaseWindow
{
    private GameManager gm;

    /// <summary>
    /// When true, a spawned entity gets the camera yaw plus 180 degrees, turning it toward the
    /// viewer.
    /// </summary>
    private bool bFaceCamera = true;

    public SpawnObjectWindow(GameManager _gm)
        : base(0, 0, true)
    {
        this.gm = _gm;       
    }
 
    public static string WindowName = "GUIWindowSpawnObject";
	
    public override void DrawWindow(bool _inputActive)
    {
        base.DrawWindow(_inputActive);
        
        int startX = 10;
        int startY = 20;
        int buttonWidth = 135;
        int buttonHeight = 22;
        
        // only if server
        if(Network.isServer)
        {
            // with inverted angle
            this.bFaceCamera = DrawToggle(
                new Rect(startX, startY, buttonWidth, buttonHeight), 
                this.bFaceCamera, 
                " Look at you"
            );

            // Rows are 30 apart, so the entity buttons start at y 50.
            startY += 30;

            int loopCount = 0;

            // Spawn Entities..
            foreach(int classId in EntityClass.list.Keys)
            {
                if(EntityClass.list[classId].bAllowUserInstantiate)
                {
                    if(DrawButton(
                        new Rect(startX, startY, buttonWidth, buttonHeight), 
                        ""+EntityClass.list[classId].entityClassName)
                    )
                    {
                        SpawnEntity(classId);
                    }

                    // Two columns: an even count moves right by 145 (the 135 width plus a 10 gap),
                    // and an odd count moves back left and down a row. Three classes land at
                    // (10,50), (155,50) and (10,80).
                    if(loopCount++ % 2 == 0)
                    {
                        startX += 145;
                    }
                    else
                    {
                        startX -= 145;
                        startY += 30;
                    }
                }
            }
            
            // Spawn Start Point
            startY += 30;
            // With the 300-wide window from OnOpen, x 82 roughly centres a 135-wide button, since
            // (300 − 135) / 2 is 82.5.
            startX = 82;
            if(DrawButton(
                new Rect(startX, startY, buttonWidth, buttonHeight), 
                "Level Start Point"
            ))
            {
                SpawnStartPoint();
            }

            // Spawn Entities Spawner
            startY += 30;
            if(DrawButton(
                new Rect(startX, startY, buttonWidth, buttonHeight), 
                "Entity Spawner"
            ))
            {
                SpawnEntitySpawner();
            }

            // POI
            startY += 30;
            if(DrawButton(
                new Rect(startX, startY, buttonWidth, buttonHeight), 
                "POI"
            ))
            {
            }

            startY += 30;

        }  // End Server

        // Leaves GUI.enabled on for whatever is drawn afterwards.
        GUI.enabled = true;
    }

    private Vector3 GetLookAtSpawner()
    {
        // The ray goes from the screen centre and starts 0.1 units ahead of the camera along its
        // forward axis. A hit exactly at the world origin looks the same to callers as a miss.
        Ray ray = Camera.main.ScreenPointToRay(new Vector3(Screen.width/2f, Screen.height/2f, 0));
        ray.origin = ray.origin + Camera.main.transform.forward * 0.1f;
        if(Voxel.Raycast(this.gm.World, ray, 100.0f))
        {
            return Voxel.voxelRayHitInfo.point;
        }
        else 
        {
            return Vector3.zero;
        }
    }

    private void SpawnEntity(int _entityClassId)
    {
        Vector3 lookAtSpawner = this.GetLookAtSpawner();
        if(!lookAtSpawner.Equals(Vector3.zero))
        {
            // The entity is created one unit above the hit point.
            EntityBase entity = EntityFactory.CreateEntity(this.gm.World, _entityClassId, lookAtSpawner + Vector3.up);
            float rotationY = 
                this.bFaceCamera ? 
                Camera.main.transform.eulerAngles.y + 180f : 
                Camera.main.transform.eulerAngles.y;

            entity.setRotation(rotationY, 0f);
            this.gm.World.SpawnEntityInWorld(entity, false);
        }
    }

    private void SpawnStartPoint()
    {
        Vector3 lookAtSpawner = this.GetLookAtSpawner();
        if(!lookAtSpawner.Equals(Vector3.zero))
        {
            // The start point is stored as a block position and marked by a one-block selection
            // box under "StartPoint", keyed by that position's string.
            Vector3i blockPos = World.worldToBlockPos(lookAtSpawner);
            this.gm.World.PlayerStartPoints.Add(blockPos);
            SelectionBoxManager.Instance.AddSelectionBox("StartPoint", blockPos+"", blockPos, Vector3i.one);
            SelectionBoxManager.Instance.SetActive("StartPoint", blockPos+"", true);
        }
    }

    private void SpawnEntitySpawner()
    {
        Vector3 lookAtSpawner = this.GetLookAtSpawner();
        if(!lookAtSpawner.Equals(Vector3.zero))
        {
            Vector3i blockPos = World.worldToBlockPos(lookAtSpawner);
            Chunk chunk = this.gm.World.GetChunkFromWorldPos(blockPos);
            // Nothing is placed unless the chunk at that block is loaded.
            if(chunk != null)
            {
                EntitySpawner entitySpawner = new EntitySpawner(EntitySpawnerClass.DefaultClassName.name, blockPos, new Vector3i(11, 7, 11), 11);
                string key = this.gm.ChunkProvider.GetDynamicEntitySpawnerDecorator().Add(entitySpawner, true);
                // The selection box is shown only when the decorator returns a key.
                if(key != null)
                {
                    SelectionBoxManager.Instance.SetActive("EntitySpawner", key, true);
                }
            }
        }
    }

    public override void OnOpen()
    {
        base.OnOpen();

        int countSpawnableEntity = 0;
        foreach(EntityClass entityClass in EntityClass.list.Values)
        {
            countSpawnableEntity += ((!entityClass.bAllowUserInstantiate) ? 0 : 1);
        }

       // Width 300, height 80 + (count / 2) × 30 + 120 with integer division. Five spawnable
       // classes give 80 + 60 + 120 = 260.
       this.SetCenteredSize(300, 80 + (countSpawnableEntity/2) * 30 + 120);
    }

}
