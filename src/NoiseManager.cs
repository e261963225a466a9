/*
 * Keeps a static table of sounds that count as noise, keyed by lowercased clip name; AddNoisySound
 * fills it and Cleanup empties it. When a sound plays at a position, OnSoundPlayedAtPosition looks
 * up the clip's name in that table. If it finds an entry, it walks the entities in a 5 by 5 block
 * of chunks around the sound, in the vertical section at the sound's height and the one above and
 * below. Each entity within the noise's range is told about the noise, except the one that caused
 * it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class NoiseManager
{
    public struct Noise
    {
        public string Source;

        public int Prio;

        public int Range;

        public int ValidTicks;

        public Noise(string _source, int _prio, int _range, int _validTicks)
        {
            this.Source = _source;
            this.Prio = _prio;
            this.Range = _range;
            this.ValidTicks = _validTicks;
        }
    }

    private World world;

    private AudioManager audioManager;

    /// <summary>
    /// Static, so every NoiseManager shares it until Cleanup; keys are lowercased on add and on
    /// lookup, so matching ignores case.
    /// </summary>
    private static Dictionary<string, NoiseManager.Noise> noisySounds = new Dictionary<string, NoiseManager.Noise>();

    public NoiseManager(World _world, AudioManager _audioManager)
    {
        this.world = _world;
        this.audioManager = _audioManager;
    }

    public static void Cleanup()
    {
        NoiseManager.noisySounds.Clear();
    }

    public static void AddNoisySound(string _name, NoiseManager.Noise _noise)
    {
        // Dictionary.Add throws if the name is already present, including one that differs only in
        // case, such as "Door" after "door".
        NoiseManager.noisySounds.Add(_name.ToLower(), _noise);
    }

    public void OnSoundPlayedAtPosition(int _entityThatCausedSound, Vector3 _position, EnumAudioClip _audioClip)
    {
        string audioClipName = this.audioManager.GetAudioClipName(_audioClip);
        if (audioClipName == null)
        {
            return;
        }
        NoiseManager.Noise noise;
        if (!NoiseManager.noisySounds.TryGetValue(audioClipName.ToLower(), out noise))
        {
            return;
        }
        Vector3i blockPos = World.worldToBlockPos(_position);
        Chunk chunkFromWorldPos = this.world.GetChunkFromWorldPos(blockPos);
        if (chunkFromWorldPos == null)
        {
            return;
        }
        // The range is compared squared, so no square root is taken: a Range of 10 admits entities
        // whose squared distance is at most 100.
        int rangeSqr = noise.Range * noise.Range;
        // Chunk columns X-2 to X+2 and Z-2 to Z+2 give 25 chunks; entities outside them are never
        // told, whatever the range.
        for (int i = chunkFromWorldPos.X - 2; i <= chunkFromWorldPos.X + 2; i++)
        {
            for (int j = chunkFromWorldPos.Z - 2; j <= chunkFromWorldPos.Z + 2; j++)
            {
                Chunk chunk = this.world.GetChunk(i, 0, j);
                if (chunk != null)
                {
                    // The shift by 4 floors y to a 16-block section: y 37 gives section 2, so
                    // sections 1 to 3 are checked, and the bounds test drops any below 0 or past
                    // the last.
                    for (int k = (blockPos.y >> 4) - 1; k <= (blockPos.y >> 4) + 1; k++)
                    {
                        if (k >= 0 && k < chunk.EntityLists.Length)
                        {
                            if (chunk.EntityLists[k] != null)
                            {
                                foreach (EntityBase entity in chunk.EntityLists[k])
                                {
                                    // The entity that made the sound does not hear its own noise.
                                    if (entity.EntityId != _entityThatCausedSound)
                                    {
                                        double distanceSqr = entity.DistanceSqrTo(_position.x, _position.y, _position.z);
                                        if (distanceSqr <= rangeSqr)
                                        {
                                            entity.OnNoiseNearby(_position, noise);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
    }
}
