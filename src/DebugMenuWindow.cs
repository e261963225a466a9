/*
 * Draws a debug panel with Unity's immediate-mode GUILayout, which rebuilds it on every DrawWindow
 * call. Unless the game runs as a dedicated server, it offers a respawn and a teleport to typed
 * X/Z coordinates for the local player. In every case it offers world-wide light and stability
 * recomputation, chunk relighting through the chunk manager, and a point light placed where the
 * player looks. On the network server it also shows the world clock as day and time-of-day
 * sliders, the time step, and static toggles for saving, physics, ticking, entity task display and
 * the stability shader. Each of these values is written back every frame.
 */
using System.Security.Cryptography;

using System.Text;

using System.Diagnostics; 

using UnityEngine;

using ICSharpCode.SharpZipLib.Zip;

public class DebugMenuWindow : BaseWindow
{
    /// <summary>
    /// Source of everything the buttons act on: the World, the local player through ss, the chunk
    /// manager, the time step and the window manager used in OnClose.
    /// </summary>
    protected GameManager gameManager;

    private GUIInGame inGameHUD;

    /// <summary>
    /// The panel has a fixed screen rect, 140 wide and 580 tall, at (25, 120).
    /// </summary>
    public DebugMenuWindow(GameManager _gm, GUIInGame _guiInGame)
        : base(new Rect(25f, 120f, 140f, 580f))
    {
        this.gameManager = _gm;
        this.inGameHUD = _guiInGame;
    }

    public static string WindowName = "GUIWindowInGameDebugMenu";

    /// <summary>
    /// Raw text of the two coordinate fields, kept in fields because the GUI is rebuilt each frame
    /// and would otherwise lose what was typed.
    /// </summary>
    private string g_x = string.Empty;
    private string g_z = string.Empty;
    private string g_rpc_cmd = string.Empty;

    public override void DrawWindow(bool _inputActive)
    {
        // The base window is drawn first, so this layout is placed inside it.
        base.DrawWindow(_inputActive);

        GUI.color = Color.white;

        // The outer horizontal group and 10-unit space give a left margin. Both groups are closed
        // at the end of the method, so a return added between them would leave the layout groups
        // unbalanced.
        GUILayout.BeginHorizontal(new GUILayoutOption[0]);
        
        GUILayout.Space(10f);
        
        GUILayout.BeginVertical(new GUILayoutOption[0]);

        GUILayout.Space(10f);

        // Skipped on a dedicated server, since these controls act on
        // gameManager.ss.myEntityPlayerMP.
        if(!GameManager.IsDedicatedServer)
        {
            if(this.DrawLayoutButton("Respawn me", GUILayout.Width(120f)))
            {
                // The window closes before the respawn runs.
                WindowManager.Close(this);
                this.gameManager.ss.myEntityPlayerMP.Respawn(RespawnType.Teleport);
            }

            GUILayout.Space(5f);

            if(this.DrawLayoutButton("Set position", GUILayout.Width(120f)))
            {
                // SetPosition my player
                WindowManager.Close(this);
                float posX;
                float posZ;
                // Both fields must parse as floats. If either is empty or invalid, nothing moves,
                // though the window is already closed.
                if(float.TryParse(g_x, out posX) && float.TryParse(g_z, out posZ))
                {
                    // Only X and Z come from the fields, and Y is fixed at 240, so "100" and "-50"
                    // place the player at (100, 240, -50).
                    this.gameManager.ss.myEntityPlayerMP.setPosition(posX, 240f, posZ);
                }
            }

            GUILayout.BeginHorizontal(new GUILayoutOption[0]);

            // Each field takes at most 5 characters, enough for "-1234". The fields are drawn
            // below the button, so edits take effect on a later click.
            g_x = GUILayout.TextField(g_x, 5, new GUILayoutOption[]
            {
                    GUILayout.Width(58f)
            });

            g_z = GUILayout.TextField(g_z, 5, new GUILayoutOption[]
            {
                    GUILayout.Width(58f)
            });

            GUILayout.EndHorizontal();

            GUILayout.Space(5f);

        }

        // refresh light
        if(this.DrawLayoutButton("Recalc light", GUILayout.Width(120f)))
        {
            // Everything below runs while holding the first chunk cluster's sync root. Other code
            // that locks the same object waits until all passes and the flagging finish.
            lock (gameManager.World.ChunkClusters[0].GetSyncRoot())
            {
                LightProcessor lightProcessor = new LightProcessor(gameManager.World);
                System.Diagnostics.Stopwatch stopWatch = new System.Diagnostics.Stopwatch();
                stopWatch.Start();

                // Three passes, each over every chunk before the next one starts: sunlight with
                // false, sunlight with true, then LightChunk.
                foreach(Chunk chunk in gameManager.World.ChunkClusters[0].GetChunkArray())
                {
                    lightProcessor.GenerateSunlight(chunk, false);
                }

                foreach(Chunk chunk in gameManager.World.ChunkClusters[0].GetChunkArray())
                {
                    lightProcessor.GenerateSunlight(chunk, true);
                }

                foreach(Chunk chunk in gameManager.World.ChunkClusters[0].GetChunkArray())
                {
                    lightProcessor.LightChunk(chunk);
                }

                stopWatch.Stop();

                // The chunk count is read from the array again, and the time covers only the three
                // passes.
                UnityEngine.Debug.Log(
                    "#" 
                    + gameManager.World.ChunkClusters[0].GetChunkArray().Count 
                    + " chunks needed " 
                    + stopWatch.ElapsedMilliseconds 
                    + "ms"
                );

                // The flags are set after timing stops, so flagging is not included in the logged
                // milliseconds.
                foreach (Chunk chunk in gameManager.World.ChunkClusters[0].GetChunkArray())
                {
                    chunk.NeedsChunkColumnSunLightRecalc = true;
                }
            }
        }

        GUILayout.Space(5f);
        
        if(this.DrawLayoutButton("Recalc stability", GUILayout.Width(120f)))
        {
            lock (gameManager.World.ChunkClusters[0].GetSyncRoot())
            {
                StabilityInitializer stabilityInitializer = new StabilityInitializer(gameManager.World);

                // The parameterless constructor already starts the watch, so reading
                // ElapsedMilliseconds while it runs covers the reset and distribute passes. It
                // throws where no high-resolution counter exists.
                MicroStopwatch stopWatch = new MicroStopwatch();

                // Every chunk's stability is reset before any chunk's stability is distributed.
                foreach(Chunk chunk in gameManager.World.ChunkClusters[0].GetChunkArray())
                {
                    chunk.ResetStability();
                }

                foreach(Chunk chunk in gameManager.World.ChunkClusters[0].GetChunkArray())
                {
                    stabilityInitializer.DistributeStability(chunk);
                }

                UnityEngine.Debug.Log(
                    "#" 
                    + gameManager.World.ChunkClusters[0].GetChunkArray().Count 
                    + " chunks needed " 
                    + stopWatch.ElapsedMilliseconds
                    + "ms"
                );
            } 
        }

        GUILayout.Space(5f);

        //refresh chunk
        if(this.DrawLayoutButton("Reload chunks", GUILayout.Width(120f)))
        {
            // Calls the chunk manager without taking the cluster lock that the recalculation
            // buttons hold.
            gameManager.m_ChunkManager.ReletiveRelightAll();
        }

        GUILayout.Space(5f);

        // refresh light
        if(this.DrawLayoutButton("Recalc light", GUILayout.Width(120f)))
        {
            // Same three-pass relight and flagging as the earlier button with this label, timed
            // with the System.Diagnostics Stopwatch.
            lock (gameManager.World.ChunkClusters[0].GetSyncRoot())
            {
                LightProcessor lightProcessor = new LightProcessor(gameManager.World);
                Stopwatch stopWatch = new Stopwatch();
                stopWatch.Start();

                foreach(Chunk chunk in gameManager.World.ChunkClusters[0].GetChunkArray())
                {
                    lightProcessor.GenerateSunlight(chunk, false);
                }

                foreach(Chunk chunk in gameManager.World.ChunkClusters[0].GetChunkArray())
                {
                    lightProcessor.GenerateSunlight(chunk, true);
                }

                foreach(Chunk chunk in gameManager.World.ChunkClusters[0].GetChunkArray())
                {
                    lightProcessor.LightChunk(chunk);
                }

                stopWatch.Stop();

                UnityEngine.Debug.Log(
                    "#" + gameManager.World.ChunkClusters[0].GetChunkArray().Count + 
                    " chunks needed " + 
                    stopWatch.ElapsedMilliseconds + 
                    "ms"
                );

                foreach(Chunk chunk in gameManager.World.ChunkClusters[0].GetChunkArray())
                {
                    chunk.NeedsChunkColumnSunLightRecalc = true;
                }
            }  
        }

        GUILayout.Space(5f);

        // calc stability
        if(this.DrawLayoutButton("Recalc stability", GUILayout.Width(120f)))
        {
            lock (gameManager.World.ChunkClusters[0].GetSyncRoot())
            {
                StabilityInitializer stabilityInitializer = new StabilityInitializer(gameManager.World);
                // A MicroStopwatch held as a Stopwatch. ElapsedMilliseconds comes from the base
                // class, and the watch runs from construction.
                Stopwatch stopWatch = new MicroStopwatch();

                foreach(Chunk chunk in gameManager.World.ChunkClusters[0].GetChunkArray())
                {
                    chunk.ResetStability();
                }

                // As above, distribution starts only after all chunks have been reset.
                foreach(Chunk chunk in gameManager.World.ChunkClusters[0].GetChunkArray())
                {
                    stabilityInitializer.DistributeStability(chunk);
                }

                UnityEngine.Debug.Log(
                    "#" + 
                    gameManager.World.ChunkClusters[0].GetChunkArray().Count + 
                    " chunks needed " + 
                    stopWatch.ElapsedMilliseconds + 
                    "ms"
                );
            }   
        }

        GUILayout.Space(5f);

        // reload chunks
        if(DrawLayoutButton("Reload chunks", GUILayout.Width(120f)))
        {
            gameManager.m_ChunkManager.ReletiveRelightAll();
        }  

        GUILayout.Space(5f);
        
        if(DrawLayoutButton("Add Light", GUILayout.Width(120f)))
        {
            // Looks up to 100 units along the player's look ray. A miss does nothing.
            if (Voxel.Raycast(gameManager.World, gameManager.ss.myEntityPlayerMP.GetLookRay(), 100f))
            {
                GameObject gameObj = new GameObject();
                // The new GameObject is placed at the hit point and given a point light with range
                // 15 and intensity 0.8.
                gameObj.transform.position = Voxel.voxelRayHitInfo.point;
                gameObj.AddComponent<Light>();
                gameObj.GetComponent<Light>().light.type = LightType.Point;
                gameObj.GetComponent<Light>().light.range = 15f;
                gameObj.GetComponent<Light>().light.intensity = 0.8f;
            }
        }

        GUILayout.Space(5f);
        
        // The clock and the global switches below are shown only when this instance is the network
        // server.
        if(Network.isServer)
        {
            // Set Days
            GUILayout.Label(new GUIContent("Day: " + ((int)gameManager.World.worldTime / 24000 + 1)), new GUILayoutOption[0]);

            // The label counts days from 1 while the slider works on a zero-based index from 0 to
            // 10, so worldTime 30000 shows "Day: 2" with the slider at 1.
            int day = (int)GUILayout.HorizontalSlider(
                (int)(gameManager.World.worldTime / 24000ul),
                0f,
                10f,
                new GUILayoutOption[]
                {
                    GUILayout.Width(120f)
                }
            );

            // Changing the day keeps the time of day: at 30000, moving to index 3 gives 6000 +
            // 72000 = 78000. A day beyond index 10 shows as 10 and changes only when moved.
            if(day != Mathf.Min((int)(gameManager.World.worldTime / 24000ul), 10))
            {
                gameManager.World.worldTime = (gameManager.World.worldTime % 24000ul + (ulong)day * 24000ul);
            }

            GUILayout.Space(5f);

            // Set Game Time
            GUILayout.Label(new GUIContent("Time: " + (int)gameManager.World.worldTime % 24000), new GUILayoutOption[0]);
            
            // The slider shows the time within the current day, from 0 to 24000, taken as
            // worldTime % 24000.
            float timeOfDay = GUILayout.HorizontalSlider(
                (int)(gameManager.World.worldTime % 24000ul),
                0f,
                24000f, 
                new GUILayoutOption[]
                {
                    GUILayout.Width(120f)
                }
            );
            // Compares the slider's float with the ulong remainder, so any slider movement
            // triggers a write. The slider's fraction is dropped by the ulong cast.
            if(timeOfDay != gameManager.World.worldTime % 24000ul)
            {
                // The day part is the world's day, which the day slider has set if it moved this
                // frame, so time 12000 on index 3 gives 84000.
                gameManager.World.worldTime = (ulong)(timeOfDay + (int)(gameManager.World.worldTime / 24000ul) * 24000);
            }

            GUILayout.Space(5f);

            // Set Game Time Switch
            GUILayout.Label("Delay: " + gameManager.ss.timeOfDayInc, new GUILayoutOption[0]);
            
            // The time step ranges from 1 to 500. The slider's float is cut to an int and stored
            // only when that int differs from the current value.
            float delay = GUILayout.HorizontalSlider(
                gameManager.ss.timeOfDayInc,
                1f,
                500f, 
                new GUILayoutOption[]
                {
                    GUILayout.Width(120f)
                }
            );

            if((int)delay != gameManager.ss.timeOfDayInc)
            {
                gameManager.ss.timeOfDayInc = (int)delay;
            }

            GUILayout.Space(5f);

            // Switch Saving
            bool savingActive = this.DrawLayoutToggle(GameManager.bSavingActive, " Saving active", new GUILayoutOption[]
            {
                GUILayout.Width(120f)
            });

            // The static flag is overwritten every frame the window is drawn, so it follows the
            // toggle. The physics and ticking flags below work the same way.
            GameManager.bSavingActive = savingActive;

            GUILayout.Space(5f);

            // Switch Physics
            bool physicsActive = this.DrawLayoutToggle(GameManager.bPhysicsActive, " Physics active", new GUILayoutOption[]
            {
                GUILayout.Width(120f)
            });

            GameManager.bPhysicsActive = physicsActive;

            GUILayout.Space(5f);

            // Switch Tick
            bool tickingActive = this.DrawLayoutToggle(GameManager.bTickingActive, " Ticking active", new GUILayoutOption[]
            {
                GUILayout.Width(120f)
            });
            
            GameManager.bTickingActive = tickingActive;

            // Switch Tick Task
            GUILayout.Space(5f);
            // The entity task toggle reads and writes the DebugShowEntityTasks game preference,
            // and it appears only when Constants.IS_RELEASE is false.
            if (!Constants.IS_RELEASE)
            {
                GamePrefs.Set(
                    GamePrefsEnum.DebugShowEntityTasks, 
                    this.DrawLayoutToggle(GamePrefs.GetBool(GamePrefsEnum.DebugShowEntityTasks), " '6H0AA' tasks", new GUILayoutOption[]
                    {
                        GUILayout.Width(120f)
                    })
                );
                GUILayout.Space(5f);
            }
            
            bool debugShader = this.DrawLayoutToggle(BlockDescriptions.bDebugStability, " Debug Shader", new GUILayoutOption[]
            {
                GUILayout.Width(120f)
            });

            // setShader runs only when the toggle changes. It is passed the negated current flag,
            // which equals the toggle's new value.
            if(debugShader != BlockDescriptions.bDebugStability)
            {
                BlockDescriptions.setShader(!BlockDescriptions.bDebugStability);
            }  

            GUILayout.Space(5f);
        }
        
        // Closes the vertical and horizontal groups opened at the top.
        GUILayout.EndVertical();

        GUILayout.EndHorizontal();   
    }

    public override void OnOpen()
    {
        // Copies the stored "remote.ip" preference into g_rpc_cmd. If the key is absent, the
        // previous value stays.
        if(PlayerPrefs.HasKey("remote.ip")) g_rpc_cmd = PlayerPrefs.GetString("remote.ip");
    }

    public override void OnClose()
    {
        // Closing also closes the in-game menu, GUIWindowInGameMenu, through the game manager's window
        // manager.
        this.gameManager.windowManager.Close(GUIWindowInGameMenu.ID);
    }
}
