/*
 * Keeps a bounded in-memory set of world chunks, backed by chunk files in two directories: a load
 * directory that is only read, and a save directory that a background thread writes to. GetChunk
 * serves memory first, then the save directory, then the load directory. AddChunk evicts the
 * oldest added keys beyond maxChunksInCache and passes changed chunks to the save queue when
 * autoSaveOnChunkDrop is set. The queue, chunkBeingSaved and droppedChunks are shared with the
 * save thread under the chunksToSave lock, and saveDirectoryKeys has its own lock because the
 * thread adds keys after each write. Cleanup lets the thread drain the queue and stop before it
 * closes file access.
 */
using System.Collections.Generic;
using System.IO;
using System.Threading;
using ICSharpCode.SharpZipLib.Core;
using ICSharpCode.SharpZipLib.Zip;
using UnityEngine;

/// <summary>
/// Each chunk file holds the characters 't', 't', 'c', a zero byte and a version number, followed
/// by a zip stream with one entry holding the chunk's serialized data.
/// </summary>
public class RegionFileCache : WorldChunkCache
{
    public const string cChunkFileExt = ".ttc";

    /// <summary>
    /// Created in the constructor and closed in Cleanup.
    /// </summary>
    private RegionFileAccessAbstract regionFileAccess;

    private string saveDirectory;

    private string loadDirectory;

    private int maxChunksInCache;

    /// <summary>
    /// Keys of the chunks in memory, in the order they were added; index 0 is the next to evict.
    /// </summary>
    private List<long> chunkKeysInCache = new List<long>();

    /// <summary>
    /// Keys of the files found in the load directory at construction; LoadChunk removes the key of
    /// a file that fails to load.
    /// </summary>
    private HashSet<long> loadDirectoryKeys = new HashSet<long>();

    /// <summary>
    /// Keys found in the save directory at construction; SaveChunk adds each key after a complete
    /// write.
    /// </summary>
    private HashSet<long> saveDirectoryKeys = new HashSet<long>();

    /// <summary>
    /// Save queue; the thread takes the last entry first.
    /// </summary>
    private List<Chunk> chunksToSave = new List<Chunk>();

    /// <summary>
    /// Wakes the save thread while it waits on an empty queue; it is set after queueing and by
    /// Cleanup.
    /// </summary>
    private AutoResetEvent saveEvent = new AutoResetEvent(false);

    /// <summary>
    /// Cleared by Cleanup, after which the thread only drains the queue and exits.
    /// </summary>
    private bool isSaveThreadRunning;

    /// <summary>
    /// Chunk the thread has taken off the queue and is writing, otherwise null; GetChunk and
    /// WaitSaveDone read it under the chunksToSave lock.
    /// </summary>
    private Chunk chunkBeingSaved;

    /// <summary>
    /// Evicted chunks still waiting to be written; the thread frees each one after writing it.
    /// </summary>
    private HashSet<Chunk> droppedChunks = new HashSet<Chunk>();

    /// <summary>
    /// When false, evicted chunks are freed without a save, even when they have changes.
    /// </summary>
    private bool autoSaveOnChunkDrop;

    /// <summary>
    /// Reads the keys of both directories before the save thread starts; the thread runs at lowest
    /// priority until Cleanup.
    /// </summary>
    public RegionFileCache(string _loadDirectory, string _saveDirectory, int _maxChunksInCache, bool _bAutoSaveOnChunkDrop)
    {
        regionFileAccess = new RegionFileAccessSingleChunks();
        autoSaveOnChunkDrop = _bAutoSaveOnChunkDrop;
        loadDirectory = _loadDirectory;
        regionFileAccess.ReadDirectory(_loadDirectory, loadDirectoryKeys);
        saveDirectory = _saveDirectory;
        regionFileAccess.ReadDirectory(_saveDirectory, saveDirectoryKeys);
        maxChunksInCache = _maxChunksInCache;
        isSaveThreadRunning = true;
        Thread thrRegionSaveThread = ThreadMaster.Create("thread_SaveChunks", new ThreadStart(thread_SaveChunks));
        thrRegionSaveThread.Priority = ThreadPriority.Lowest;
        thrRegionSaveThread.Start();
    }

    public void Cleanup()
    {
        // The flag is cleared before the event is set, so the woken thread skips its waits and
        // drains the queue.
        isSaveThreadRunning = false;
        saveEvent.Set();
        // The thread drains the queue before the file access is closed.
        WaitSaveDone();
        regionFileAccess.Close();
    }

    /// <summary>
    /// While the cache is active, each round sleeps 10 ms and waits on saveEvent only when the
    /// queue is empty; after Cleanup both are skipped and the queue is drained without pause. An
    /// exception ends the loop after it is logged.
    /// </summary>
    private void thread_SaveChunks()
    {
        try
        {
            while (isSaveThreadRunning || chunksToSave.Count > 0)
            {
                if (isSaveThreadRunning)
                {
                    Thread.Sleep(10);
                    if (chunksToSave.Count == 0)
                    {
                        saveEvent.WaitOne();
                    }
                }
                lock (chunksToSave)
                {
                    if (chunksToSave.Count > 0)
                    {
                        chunkBeingSaved = chunksToSave[chunksToSave.Count - 1];
                        chunksToSave.RemoveAt(chunksToSave.Count - 1);
                    }
                }
                // SaveChunk runs outside the lock, so queueing and lookups are not held up by file
                // writing while chunkBeingSaved stays set.
                if (chunkBeingSaved != null)
                {
                    SaveChunk(chunkBeingSaved);
                    lock (chunksToSave)
                    {
                        // Only a chunk the cache dropped is freed; one that MakePersistent
                        // queued is still in use.
                        if (droppedChunks.Remove(chunkBeingSaved))
                        {
                            ChunkMemoryPools.PoolChunks.FreeSync(chunkBeingSaved);
                        }
                        chunkBeingSaved = null;
                    }
                }
            }
        }
        catch (System.Exception e)
        {
            Debug.LogError("ERROR: " + e);
        }
        Debug.Log("Exited thread_SaveChunks");
    }

    public override Chunk GetChunk(long _key)
    {
        lock (GetSyncRoot())
        {
            Chunk result = null;
            if (base.ContainsChunk(_key))
            {
                result = base.GetChunk(_key);
            }
            else
            {
                // Waits in 10 ms steps while this key is the chunk being written or still waits in
                // the save queue, so its file is read only once complete. The cache lock stays
                // held meanwhile.
                while (true)
                {
                    bool bBeingSaved;
                    lock (chunksToSave)
                    {
                        bBeingSaved = chunkBeingSaved != null && WorldChunkCache.makeKey(chunkBeingSaved.X, chunkBeingSaved.Z) == _key || chunksToSave.Exists(c => WorldChunkCache.makeKey(c.X, c.Z) == _key);
                    }
                    if (!bBeingSaved)
                    {
                        break;
                    }
                    Thread.Sleep(10);
                }
                // The save directory is checked first, so a chunk written in this game takes the
                // place of its copy in the load directory.
                if (IsInSaveDirectory(_key))
                {
                    lock (saveDirectoryKeys)
                    {
                        result = LoadChunk(saveDirectory, _key, saveDirectoryKeys);
                    }
                }
                else
                {
                    if (IsInLoadDirectory(_key))
                    {
                        result = LoadChunk(loadDirectory, _key, loadDirectoryKeys);
                    }
                }
            }
            return result;
        }
    }

    public override void AddChunk(Chunk _chunk)
    {
        // Chunks marked NeverSave go back to the pool at once and are never cached.
        if (_chunk.NeverSave)
        {
            ChunkMemoryPools.PoolChunks.FreeSync(_chunk);
            return;
        }
        lock (GetSyncRoot())
        {
            base.AddChunk(_chunk);
            chunkKeysInCache.Add(WorldChunkCache.makeKey(_chunk.X, _chunk.Z));
            // Evicts from the oldest key: with maxChunksInCache 2 and keys A and B cached, adding
            // C evicts A.
            while (chunkKeysInCache.Count > maxChunksInCache)
            {
                long key = chunkKeysInCache[0];
                Chunk chunk = base.GetChunk(key);
                // A changed chunk goes to the save thread, which passes it to ChunkMemoryPools.PoolChunks.FreeSync
                // after writing; an unchanged one is handed there at once.
                if (autoSaveOnChunkDrop && chunk.NeedsSaveToDisk)
                {
                    // The chunk joins droppedChunks before it is queued, so the thread never
                    // writes it without then freeing it.
                    lock (chunksToSave)
                    {
                        droppedChunks.Add(chunk);
                    }
                    QueueChunkForSave(chunk);
                    saveEvent.Set();
                    RemoveChunk(key);
                }
                else
                {
                    RemoveChunk(key);
                    ChunkMemoryPools.PoolChunks.FreeSync(chunk);
                }
            }
        }
    }

    /// <summary>
    /// Also true for chunks that exist only as files, so GetChunk can still return null when such a
    /// file fails to load.
    /// </summary>
    public override bool ContainsChunk(long key)
    {
        lock (GetSyncRoot())
        {
            if (base.ContainsChunk(key))
            {
                return true;
            }
            return IsInSaveDirectory(key) || IsInLoadDirectory(key);
        }
    }

    /// <summary>
    /// Removes only the copy in memory; files and queued saves are left as they are.
    /// </summary>
    public override void RemoveChunk(long key)
    {
        lock (GetSyncRoot())
        {
            if (base.ContainsChunk(key))
            {
                base.RemoveChunk(key);
                chunkKeysInCache.Remove(key);
            }
        }
    }

    /// <summary>
    /// Queues each chunk of this cache and of _mainCache that is not NeverSave and has changes, or
    /// every such chunk when _bSaveEvenIfUnchanged is set. Nothing is queued without a save
    /// directory. This cache's lock is taken before the main cache's, and the thread is woken only
    /// after both are released.
    /// </summary>
    public void MakePersistent(WorldChunkCache _mainCache, bool _bSaveEvenIfUnchanged)
    {
        lock (GetSyncRoot())
        {
            if (saveDirectory == null)
            {
                return;
            }
            foreach (Chunk chunk in chunks.Values)
            {
                if (!chunk.NeverSave & (chunk.NeedsSaveToDisk || _bSaveEvenIfUnchanged))
                {
                    QueueChunkForSave(chunk);
                }
            }
            lock (_mainCache.GetSyncRoot())
            {
                foreach (Chunk chunk in _mainCache.GetChunkArray())
                {
                    if (!chunk.NeverSave & (chunk.NeedsSaveToDisk || _bSaveEvenIfUnchanged))
                    {
                        QueueChunkForSave(chunk);
                    }
                }
            }
        }
        saveEvent.Set();
    }

    /// <summary>
    /// Polls every 20 ms until the queue is empty and no chunk is being written; it always sleeps
    /// at least once, even with nothing to do.
    /// </summary>
    public void WaitSaveDone()
    {
        int count = 0;
        do
        {
            lock (chunksToSave)
            {
                count = chunksToSave.Count + (chunkBeingSaved != null ? 1 : 0);
            }
            Thread.Sleep(20);
        }
        while (count > 0);
    }

    private void QueueChunkForSave(Chunk _chunk)
    {
        lock (chunksToSave)
        {
            chunksToSave.Add(_chunk);
        }
    }

    private bool IsInLoadDirectory(long _key)
    {
        return loadDirectoryKeys.Contains(_key);
    }

    private bool IsInSaveDirectory(long _key)
    {
        lock (saveDirectoryKeys)
        {
            return saveDirectoryKeys.Contains(_key);
        }
    }

    /// <summary>
    /// Checks the four header characters, reads the version, decompresses the first zip entry into
    /// memory and loads a pooled chunk from it with that version. It returns null when there is no
    /// directory or no stream opens. On any other failure the file is removed and its key dropped
    /// from _keys, so later lookups no longer find it on disk.
    /// </summary>
    private Chunk LoadChunk(string _dir, long _key, HashSet<long> _keys)
    {
        if (_dir == null)
        {
            return null;
        }
        int x = WorldChunkCache.extractX(_key);
        int z = WorldChunkCache.extractZ(_key);
        Stream input = null;
        try
        {
            input = regionFileAccess.GetInputStream(_dir, x, z);
            if (input == null)
            {
                return null;
            }
            BinaryReader binaryReader = new BinaryReader(input);
            if (binaryReader.ReadChar() != 't' || binaryReader.ReadChar() != 't' || binaryReader.ReadChar() != 'c' || binaryReader.ReadChar() != '\0')
            {
                throw new System.Exception("Wrong chunk header!");
            }
            uint fileVersion = binaryReader.ReadUInt32();
            ZipInputStream zipInputStream = new ZipInputStream(input);
            ZipEntry nextEntry = zipInputStream.GetNextEntry();
            MemoryStream memoryStream = new MemoryStream();
            byte[] buffer = new byte[4096];
            // The whole entry is decompressed into memory before the chunk parses it.
            ICSharpCode.SharpZipLib.Core.StreamUtils.Copy(zipInputStream, memoryStream, buffer);
            memoryStream.Position = 0L;
            BinaryReader br = new BinaryReader(memoryStream);
            Chunk chunk = ChunkMemoryPools.PoolChunks.AllocSync(true);
            chunk.load(br, fileVersion);
            chunk.IsLoadedFromDisk = true;
            input.Close();
            return chunk;
        }
        catch (System.Exception ex)
        {
            Debug.LogError("EXCEPTION:  In load chunk (chunkX=" + x + " chunkZ=" + z + "):" + ex.Message);
            Debug.LogError("StackTrace: " + ex.StackTrace);
            if (input != null)
            {
                input.Close();
            }
        }
        try
        {
            regionFileAccess.Remove(_dir, x, z);
            lock (_keys)
            {
                _keys.Remove(_key);
            }
        }
        catch (System.Exception ex2)
        {
            Debug.LogError("In remove chunk (chunkX=" + x + " chunkZ=" + z + "):" + ex2.Message);
        }
        return null;
    }

    /// <summary>
    /// Writes the header straight to the file, serializes the chunk into memory, then compresses it
    /// at level 3 into one zip entry named by the chunk's string form. On an exception the error is
    /// logged and the stream closed, and the key is not added.
    /// </summary>
    private void SaveChunk(Chunk _chunk)
    {
        if (saveDirectory == null)
        {
            return;
        }
        Stream outputStream = null;
        try
        {
            outputStream = regionFileAccess.GetOutputStream(saveDirectory, _chunk.X, _chunk.Z);
            if (outputStream == null)
            {
                return;
            }
            BinaryWriter binaryWriter = new BinaryWriter(outputStream);
            binaryWriter.Write('t');
            binaryWriter.Write('t');
            binaryWriter.Write('c');
            binaryWriter.Write((byte)0);
            binaryWriter.Write(Chunk.CurrentSaveVersion);
            MemoryStream memoryStream = new MemoryStream();
            BinaryWriter bw = new BinaryWriter(memoryStream);
            _chunk.save(bw);
            memoryStream.Position = 0L;
            ZipOutputStream zipOutputStream = new ZipOutputStream(outputStream);
            zipOutputStream.SetLevel(3);
            ZipEntry entry = new ZipEntry(string.Empty + _chunk);
            zipOutputStream.PutNextEntry(entry);
            byte[] buffer = new byte[4096];
            ICSharpCode.SharpZipLib.Core.StreamUtils.Copy(memoryStream, zipOutputStream, buffer);
            // With IsStreamOwner false, closing the zip stream finishes the archive but leaves
            // outputStream open, so it is closed on the next line.
            zipOutputStream.IsStreamOwner = false;
            zipOutputStream.Close();
            outputStream.Close();
            // The key is added only after a complete write, so GetChunk reads this chunk from the
            // save directory only from then on.
            lock (saveDirectoryKeys)
            {
                saveDirectoryKeys.Add(WorldChunkCache.makeKey(_chunk.X, _chunk.Z));
            }
        }
        catch (System.Exception ex)
        {
            Debug.LogError("In saveChunk: " + ex.Message);
            if (outputStream != null)
            {
                outputStream.Close();
            }
        }
    }

    public static string MakeSaveDirName(string levelName, string gameName)
    {
        // levelName "L" and gameName "G" give GetPath("Data/Worlds") + "/L/Saves/G/Region".
        return GamePaths.GetPath("Data/Worlds") + "/" + levelName + "/Saves/" + gameName + "/Region";
    }

    /// <summary>
    /// Union of the keys found in both directories, with duplicates merged; chunks held only in
    /// memory are left out, and the order follows the HashSet.
    /// </summary>
    public long[] GetAllChunkKeys()
    {
        HashSet<long> keys = new HashSet<long>();
        foreach (long key in this.loadDirectoryKeys)
        {
            keys.Add(key);
        }
        lock (this.saveDirectoryKeys)
        {
            foreach (long key in this.saveDirectoryKeys)
            {
                keys.Add(key);
            }
        }
        long[] array = new long[keys.Count];
        keys.CopyTo(array);
        return array;
    }
}
