/*
 * Draws an IMGUI developer panel on each DrawWindow call, laying out controls from top to bottom
 * and acting on a click in the same frame. Kill and teleport controls appear only off a dedicated
 * server. The lighting and stability rebuilds hold chunk cluster 0's sync root and run
 * whole-cluster passes. World time, time speed and the global GameManager flags can be edited only
 * while Network.isServer is true. Closing the panel also closes the in-game menu window.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>
/// Developer panel; drawn only while the game runs. Chunk work always targets cluster 0.
/// </summary>
public class GUIWindowDevPanel : GUIWindow
{
    public static string ID = typeof(GUIWindowDevPanel).Name;

    protected GameManager gameManager;

    /// <summary>
    /// These hold the raw text of the two teleport fields between frames and are parsed only when
    /// Set position is clicked.
    /// </summary>
    private string posX = string.Empty;
    private string posZ = string.Empty;

    /// <summary>
    /// The rect is x 25, y 120, 140 wide and 595 tall. GUIWindowInGameMenu moves it to the top
    /// right before opening it.
    /// </summary>
    public GUIWindowDevPanel(GameManager _gm, GUIInGame _guiInGame) : base(ID, new UnityEngine.Rect(25f, 120f, 140f, 595f), true)
    {
        gameManager = _gm;
    }

    public override void DrawWindow(bool _inputActive)
    {
        // Outside the Running state nothing is drawn at all, not even the base window.
        if (gameManager.gameState != EnumGameState.Running)
        {
            return;
        }

        base.DrawWindow(_inputActive);

        GUI.color = Color.white;
        GUILayout.BeginHorizontal();
        GUILayout.Space(10f);
        GUILayout.BeginVertical();
        GUILayout.Space(10f);
        if (!GameManager.IsDedicatedServer)
        {
            if (DrawLayoutButton("Kill me", GUILayout.Width(120f)))
            {
                WindowManager.Close(this);
                gameManager.World.GetLocalPlayer().Kill(DamageResponse.New(new DamageSource(EnumDamageSourceType.Suicide), true));
            }

            GUILayout.Space(5f);
            if (DrawLayoutButton("Set position", GUILayout.Width(120f)))
            {
                WindowManager.Close(this);
                // Only X and Z come from the fields and Y is fixed at 240. Respawn with
                // RespawnType.Teleport follows the position change.
                gameManager.World.GetLocalPlayer().setPosition(Helpers.ParseFloat(posX), 240f, Helpers.ParseFloat(posZ));
                gameManager.World.GetLocalPlayer().Respawn(RespawnType.Teleport);
            }

            GUILayout.BeginHorizontal();
            // Each field takes at most 5 characters, e.g. "-1234".
            posX = GUILayout.TextField(posX, 5, new GUILayoutOption[]
            {
                GUILayout.Width(58f)
            });
            posZ = GUILayout.TextField(posZ, 5, new GUILayoutOption[]
            {
                GUILayout.Width(58f)
            });
            GUILayout.EndHorizontal();
            GUILayout.Space(5f);
        }

        if (DrawLayoutButton("Recalc light", GUILayout.Width(120f)))
        {
            // The lock is held for every pass, so other holders of this sync root cannot run
            // between a chunk's reset and its relight.
            lock (gameManager.World.ChunkClusters[0].GetSyncRoot())
            {
                LightProcessor lightProcessor = new LightProcessor(gameManager.World);
                Stopwatch stopwatch = new Stopwatch();
                stopwatch.Start();
                // The passes run in a fixed order, and each one covers every chunk before the next
                // starts: reset lights and refresh sunlight, then GenerateSunlight with false,
                // then with true, then LightChunk.
                List<Chunk> chunks = gameManager.World.ChunkClusters[0].GetChunkArray();

                foreach (Chunk chunk in chunks)
                {
                    chunk.ResetLights();
                    chunk.RefreshSunlight();
                }

                foreach (Chunk chunk in chunks)
                {
                    lightProcessor.GenerateSunlight(chunk, false);
                }

                foreach (Chunk chunk in chunks)
                {
                    lightProcessor.GenerateSunlight(chunk, true);
                }

                foreach (Chunk chunk in chunks)
                {
                    lightProcessor.LightChunk(chunk);
                }

                // The measured time covers only the four lighting passes, not the flag setting or
                // the log call.
                stopwatch.Stop();

                foreach (Chunk chunk in chunks)
                {
                    // The flag is set after all passes, so no chunk is flagged while neighbours
                    // are still half-lit.
                    chunk.NeedsChunkColumnSunLightRecalc = true;
                }

                Log.Out("#" + chunks.Count + " chunks needed " + stopwatch.ElapsedMilliseconds + "ms");
            }
        }

        GUILayout.Space(5f);
        if (DrawLayoutButton("Recalc stability", GUILayout.Width(120f)))
        {
            lock (gameManager.World.ChunkClusters[0].GetSyncRoot())
            {
                StabilityInitializer stabilityInitializer = new StabilityInitializer(gameManager.World);
                MicroStopwatch microStopwatch = new MicroStopwatch();

                // Stability is reset on every chunk before any chunk is distributed, so
                // distribution never reads values left from before.
                foreach (Chunk chunk in gameManager.World.ChunkClusters[0].GetChunkArray())
                {
                    chunk.ResetStability();
                }

                foreach (Chunk chunk in gameManager.World.ChunkClusters[0].GetChunkArray())
                {
                    stabilityInitializer.DistributeStability(chunk);
                    chunk.NeedsChunkColumnSunLightRecalc = true;
                }

                Log.Out("#" + gameManager.World.ChunkClusters[0].GetChunkArray().Count + " chunks needed " + microStopwatch.ElapsedMilliseconds + "ms");
            }
        }

        GUILayout.Space(5f);
        // Decorations and chunk reload are disabled unless OwnsWorld allows them; GUI.enabled is
        // restored below.
        GUI.enabled = gameManager.OwnsWorld();
        // Both controls below this point still draw while GUI.enabled is false, but they cannot be
        // clicked.
        bool bDecorations = gameManager.ChunkProvider.IsDecorationsEnabled();
        // DrawLayoutToggle returns the toggle's new state; a difference means the user clicked it.
        if (bDecorations != DrawLayoutToggle(bDecorations, " Decorations", GUILayout.Width(120f)))
        {
            bDecorations = !bDecorations;
            // The new setting is written before the relight, reload and unload sequence runs.
            gameManager.ChunkProvider.SetDecorationsEnabled(bDecorations);
            // Reload order: the chunk manager relights all, then chunk reload, then entities from
            // entitiesToUnload are unloaded.
            gameManager.m_ChunkManager.ReletiveRelightAll();
            gameManager.ChunkProvider.ReloadAllChunks();
            gameManager.World.UnloadEntities(gameManager.World.entitiesToUnload);
        }

        GUILayout.Space(5f);
        if (DrawLayoutButton("Reload Chunks", GUILayout.Width(120f)))
        {
            // This runs the same sequence as the Decorations toggle, with no setting change.
            gameManager.m_ChunkManager.ReletiveRelightAll();
            gameManager.ChunkProvider.ReloadAllChunks();
            gameManager.World.UnloadEntities(gameManager.World.entitiesToUnload);
        }

        // Restoring GUI.enabled here keeps every control below active whatever OwnsWorld returns.
        GUI.enabled = true;
        GUILayout.Space(5f);
        // Because of short-circuit evaluation, the 100-unit raycast along the local player's look
        // ray runs only in the frame the button is clicked. If it hits nothing, no light is made.
        if (DrawLayoutButton("Add Light", GUILayout.Width(120f)) && Voxel.Raycast(gameManager.World, gameManager.World.GetLocalPlayer().GetLookRay(), 100f))
        {
            // The point light (range 15, intensity 0.8) is placed at Voxel.voxelRayHitInfo.point,
            // and no reference to it is kept here.
            GameObject gameObject = new GameObject();
            gameObject.transform.position = Voxel.voxelRayHitInfo.point;
            gameObject.AddComponent<Light>();
            gameObject.GetComponent<Light>().light.type = LightType.Point;
            gameObject.GetComponent<Light>().light.range = 15f;
            gameObject.GetComponent<Light>().light.intensity = 0.8f;
        }

        GUILayout.Space(5f);
        if (DrawLayoutButton("Mem Dump", GUILayout.Width(120f)))
        {
            // Collecting garbage and unloading unused assets first means the dump shows memory
            // after that cleanup.
            GC.Collect();
            Resources.UnloadUnusedAssets();
            MemoryTracker.Instance.Dump();
        }

        GUILayout.Space(5f);
        // One day is 24000 ticks; worldTime 30000 shows Day 2.
        GUILayout.Label(new GUIContent("Day: " + ((int)gameManager.World.worldTime / 24000 + 1)), new GUILayoutOption[0]);
        // day is assigned only on the server and read only inside that branch.
        int day = 0;
        if (Network.isServer)
        {
            // Server only. Moves to day 0–10 and keeps the time of day: 30000 moved to day 3 gives
            // 6000 + 72000 = 78000. A day beyond 10 shows as 10 and changes only when moved.
            day = (int)GUILayout.HorizontalSlider((int)(gameManager.World.worldTime / 24000ul), 0f, 10f, new GUILayoutOption[]
            {
                GUILayout.Width(120f)
            });
            // Comparing with the clamped day stops a world past day 10 from being rewritten every
            // frame while the slider rests at 10.
            if (day != Mathf.Min((int)(gameManager.World.worldTime / 24000ul), 10))
            {
                gameManager.World.worldTime = gameManager.World.worldTime % 24000ul + (ulong)((long)day * 24000L);
            }
        }

        GUILayout.Space(5f);
        GUILayout.Label(new GUIContent("Ticks: " + TickCounter.Instance.Ticks), new GUILayoutOption[0]);
        GUILayout.Label(new GUIContent("Time: " + gameManager.World.worldTime), new GUILayoutOption[0]);
        if (Network.isServer)
        {
            // Sets time within the day and keeps the world's day, which the day slider has set
            // if it moved this frame.
            float timeOfDay = GUILayout.HorizontalSlider((int)(gameManager.World.worldTime % 24000ul), 0f, 24000f, new GUILayoutOption[]
            {
                GUILayout.Width(120f)
            });
            if (timeOfDay != (gameManager.World.worldTime % 24000ul))
            {
                // worldTime is rebuilt through float, so at large values it loses whole ticks.
                gameManager.World.worldTime = (ulong)(timeOfDay + ((float)(gameManager.World.worldTime / 24000ul) * 24000f));
            }
        }

        GUILayout.Space(5f);
        if (Network.isServer)
        {
            GUILayout.Label("Speed: " + gameManager.ss.timeOfDayInc, new GUILayoutOption[0]);
            // The slider ranges from 1 to 500 and the int cast truncates, so 37.9 becomes 37, and
            // timeOfDayInc is written only when the whole number changes.
            float speed = GUILayout.HorizontalSlider(gameManager.ss.timeOfDayInc, 1f, 500f, new GUILayoutOption[]
            {
                GUILayout.Width(120f)
            });
            if ((int)speed != gameManager.ss.timeOfDayInc)
            {
                gameManager.ss.timeOfDayInc = (int)speed;
            }

            GUILayout.Space(5f);
            // Each toggle writes its drawn value straight back into a static GameManager flag on
            // every server frame.
            GameManager.bSavingActive = DrawLayoutToggle(GameManager.bSavingActive, " Saving active", GUILayout.Width(120f));
            GUILayout.Space(5f);
            GameManager.bPhysicsActive = DrawLayoutToggle(GameManager.bPhysicsActive, " Physics active", GUILayout.Width(120f));
            GUILayout.Space(5f);
            GameManager.bTickingActive = DrawLayoutToggle(GameManager.bTickingActive, " Ticking active", GUILayout.Width(120f));
            GUILayout.Space(5f);
            GameManager.bShowDirectorNodes = DrawLayoutToggle(GameManager.bShowDirectorNodes, " Director Nodes", GUILayout.Width(120f));
            GUILayout.Space(5f);
            // The toggle's return value is not stored. When it differs from bDebugStability,
            // setShader receives the negated current flag.
            if (DrawLayoutToggle(BlockDescriptions.bDebugStability, " Debug Shader", GUILayout.Width(120f)) != BlockDescriptions.bDebugStability)
            {
                BlockDescriptions.setShader(!BlockDescriptions.bDebugStability);
            }

            GUILayout.Space(5f);
        }

        GUILayout.EndVertical();
        GUILayout.EndHorizontal();
    }

    public override void OnOpen()
    {
    }

    public override void OnClose()
    {
        // GUIWindowInGameMenu.OnClose in turn closes this panel's ID.
        gameManager.windowManager.Close(GUIWindowInGameMenu.ID);
    }
}
