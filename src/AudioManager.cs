/*
 * Keeps a table from audio clip ids to one or more clips loaded from Resources under "Sounds/",
 * plus two-way caches between ids and their path names. LoadClips registers the fixed clips and
 * the subdirectories that later name lookups may search, so it must run before any lookup. A name
 * that is not yet cached goes through AddDynamicClip, which registers it under the next free id
 * counting up from DynamicEnumsStartHere. GetAudioClip picks one variant at random and reports
 * whether the clip plays as a one-shot. PlaySoundFromPlayer plays a sound on the local entity and
 * sends the same request to all connected clients.
 */
using System.Collections.Generic;
using UnityEngine;

public class AudioManager
{
    public static AudioSource currentLocalAudioSource = null;

    public static bool DebugOutput;

    /// <summary>
    /// Count of dynamic clips registered so far, so the next dynamic id is DynamicEnumsStartHere +
    /// numNewClips. It only grows after a successful AddClip, so a failed attempt leaves that id
    /// free for the next one.
    /// </summary>
    private int numNewClips = 0;
    /// <summary>
    /// Holds only ids whose one-shot flag differs from the default of true that GetAudioClip
    /// assumes.
    /// </summary>
    private Dictionary<EnumAudioClip, bool> playAsOneShotBoolCache = new Dictionary<EnumAudioClip, bool>();
    /// <summary>
    /// Every array stored here has at least one clip, because AddClip skips empty results.
    /// </summary>
    private Dictionary<EnumAudioClip, AudioClip[]> clips = new Dictionary<EnumAudioClip, AudioClip[]>();
    /// <summary>
    /// Keys are the loaded path below "Sounds/", for example "Zombies/zombieroam". When two ids
    /// load the same path, the id added later wins.
    /// </summary>
    private Dictionary<string, EnumAudioClip> clipNameEnumCache = new Dictionary<string, EnumAudioClip>();
    private Dictionary<EnumAudioClip, string> clipEnumNameCache = new Dictionary<EnumAudioClip, string>();
    /// <summary>
    /// Searched in insertion order, so an earlier subdirectory wins when a bare name exists in
    /// several.
    /// </summary>
    private List<string> dynamicSubdirs = new List<string>();

    /// <summary>
    /// Loaded once when the type is initialised. The as-cast leaves it null if no AudioClip exists
    /// at that path.
    /// </summary>
    public static AudioClip clipButtonClick = Resources.Load("Sounds/buttonclick") as AudioClip;

    /// <summary>
    /// The sounds of sounds.xml: the clip each sound name plays.
    /// </summary>
    public class AudioManagerConfig
    {
        /// <summary>
        /// One static table shared by every user of the class. Cleanup empties it in place.
        /// </summary>
        public static Dictionary<string, string> sounds = new Dictionary<string, string>();

        public static void Cleanup()
        {
            sounds.Clear();
        }
    }

    private AudioClip[] LoadClipArray(string _name)
    {
        return LoadClipArray(null, _name);
    }

    /// <summary>
    /// Tries the exact path first and returns that single clip. Otherwise it tries numbered
    /// variants from 1 upward and stops at the first gap. For example, with zombieroam absent,
    /// zombieroam1 and zombieroam2 present and zombieroam3 absent, it returns two clips and never
    /// checks zombieroam4. The result is never null, only empty.
    /// </summary>
    private AudioClip[] LoadClipArray(string _subdir, string _name)
    {
        List<AudioClip> tmp = new List<AudioClip>();
        string loadstring = "Sounds/" + (_subdir != null ? _subdir + "/" : string.Empty) + _name;
        AudioClip clip = Resources.Load(loadstring) as AudioClip;
        if (clip != null)
        {
            tmp.Add(clip);
        }
        else
        {
            int i = 1;
            while (true)
            {
                clip = Resources.Load("Sounds/" + (_subdir != null ? _subdir + "/" : string.Empty) + _name + i++) as AudioClip;
                if (clip == null)
                {
                    break;
                }
                tmp.Add(clip);
            }
        }
        return tmp.ToArray();
    }

    private void AddClip(EnumAudioClip id, string _name)
    {
        AddClip(id, null, _name);
    }

    /// <summary>
    /// Uses Dictionary.Add for the clip table, so registering an id twice throws ArgumentException.
    /// The name caches use the indexer and are overwritten instead. Returns false, registering
    /// nothing, when no clip loads.
    /// </summary>
    private bool AddClip(EnumAudioClip id, string subdir, string name)
    {
        AudioClip[] clipArray = LoadClipArray(subdir, name);
        if (clipArray != null && clipArray.Length > 0)
        {
            clips.Add(id, clipArray);
            // With the two-argument overload the subdir is null, so a name such as
            // "Player_Male/player1painlg" is cached as it stands.
            string subdirName = (subdir != null ? subdir + "/" : string.Empty) + name;
            clipNameEnumCache[subdirName] = id;
            clipEnumNameCache[id] = subdirName;
            return true;
        }
        return false;
    }

    private void AddDynamicSubdir(string _subdir)
    {
        dynamicSubdirs.Add(_subdir);
    }


    /// <summary>
    /// A name with a slash is first split at the last slash: "Step/x" becomes subdir "Step" and
    /// name "x". If that load fails, the whole name is tried again under each dynamic subdirectory
    /// in turn. Returns None when nothing loads, and leaves numNewClips unchanged.
    /// </summary>
    private EnumAudioClip AddDynamicClip(string name)
    {
        int slash = -1;
        if ((slash = name.LastIndexOf('/')) != -1)
        {
            string tsubdir = name.Substring(0, slash);
            string tname = name.Substring(slash + 1);
            EnumAudioClip newmember = EnumAudioClip.DynamicEnumsStartHere + numNewClips;
            if (AddClip(newmember, tsubdir, tname))
            {
                numNewClips++;
                return newmember;
            }
        }
        foreach (string subdir in dynamicSubdirs)
        {
            EnumAudioClip newmember = EnumAudioClip.DynamicEnumsStartHere + numNewClips;
            if (AddClip(newmember, subdir, name))
            {
                numNewClips++;
                return newmember;
            }
        }
        return EnumAudioClip.None;
    }

    public void LoadClips()
    {
        // Meant to run once. A second call would throw from the duplicate clips.Add in AddClip. An
        // id whose file fails to load stays unregistered, and GetAudioClip then returns null for
        // it.
        AddClip(EnumAudioClip.BigMoan, "Player_Male/player1painlg");

        AddClip(EnumAudioClip.SmallMoan, "Player_Male/player1painsm");

        AddClip(EnumAudioClip.PlayerDies, "Player_Male/player1death");

        AddClip(EnumAudioClip.ZombieMoan, "Zombies/zombieroam");

        AddClip(EnumAudioClip.ZombieAttack, "Zombies/zombieattack");

        AddClip(EnumAudioClip.ZombieAlert, "Zombies/zombiealert");

        AddClip(EnumAudioClip.ZombieDeath, "Zombies/zombiedeath");

        AddClip(EnumAudioClip.ZombiePain, "Zombies/zombiepain");

        AddClip(EnumAudioClip.HitAndMoan, "hitandmoan");

        AddClip(EnumAudioClip.Digging, "digging");

        AddClip(EnumAudioClip.DiggingCompleted, "diggingcompleted");

        AddClip(EnumAudioClip.BuildingCompleted, "placeblock");

        AddClip(EnumAudioClip.Duct, "duct");

        AddClip(EnumAudioClip.UfoCrashToWall, "ufocrashtowall");

        AddClip(EnumAudioClip.EntityHitsGround, "entityhitsground");

        AddClip(EnumAudioClip.ItemCollected, "item_pickup");

        AddClip(EnumAudioClip.ItemDropped, "itemdropped");

        AddClip(EnumAudioClip.SpawnPointTaken, "spawnpointtaken");

        AddClip(EnumAudioClip.OpenDoor, "dooropen");

        AddClip(EnumAudioClip.CloseDoor, "doorclose");

        AddClip(EnumAudioClip.HealthPotionTaken, "healthpotiontaken");

        AddClip(EnumAudioClip.Zombie, "zombie");

        AddClip(EnumAudioClip.ZombieSeesEnemy, "zombieseesenemy");

        AddClip(EnumAudioClip.ShotPistol, "shotpistol");

        AddClip(EnumAudioClip.GunReload, "gunreload");

        AddClip(EnumAudioClip.GunEmpty, "gunempty");

        AddClip(EnumAudioClip.ShotRocket, "shotrocket");

        AddClip(EnumAudioClip.ShotSMG, "shotsmg");

        AddClip(EnumAudioClip.ShotUzi, "shotuzi");

        AddClip(EnumAudioClip.Detector, "detector");

        // ArmorTaken and Ding both load "ding". Ding is added later, so the name "ding" resolves
        // to Ding.
        AddClip(EnumAudioClip.ArmorTaken, "ding");

        AddClip(EnumAudioClip.JumpadStart, "jumppadstart");

        AddClip(EnumAudioClip.Ding, "ding");

        AddClip(EnumAudioClip.GunReloadSniper, "gunreloadsniper");

        AddClip(EnumAudioClip.Skeleton1, "skeleton1");

        AddClip(EnumAudioClip.Skeleton2, "skeleton2");

        AddClip(EnumAudioClip.Monster1, "monster1");

        AddClip(EnumAudioClip.Monster2, "monster2");

        AddClip(EnumAudioClip.MonsterAttacks, "monsterattacks");

        AddClip(EnumAudioClip.MonsterDies, "monsterdies");

        AddClip(EnumAudioClip.FallingIntoWater, "waterfallinginto");

        AddClip(EnumAudioClip.OpenParachute, "openparachute");

        AddClip(EnumAudioClip.Swoosh, "swoosh");

        AddClip(EnumAudioClip.Eating, "eating");

        AddClip(EnumAudioClip.StagDeath, "Animals/stagdeath");

        AddClip(EnumAudioClip.StagPain, "Animals/stagpain");

        AddClip(EnumAudioClip.TrunkBreaks, "trunkbreaks");

        // add ambient music
        AddClip(EnumAudioClip.Ambient_Grills, "a_grills");
        AddClip(EnumAudioClip.Ambient_Cave, "a_cave");
        AddClip(EnumAudioClip.Ambient_Radio, "a_radio");
        AddClip(EnumAudioClip.Ambient_Creepy1, "a_creepy1");
        AddClip(EnumAudioClip.Ambient_forest_lp01, "a_forest_lp01");

        // Duct is the only clip marked as not one-shot; every other clip reports true through the
        // default in GetAudioClip.
        playAsOneShotBoolCache.Add(EnumAudioClip.Duct, false);

        // Dynamic stuff
        AddDynamicSubdir("Step");
        // Order here is search order for bare names in AddDynamicClip.
        AddDynamicSubdir("ImpactSurface");
        AddDynamicSubdir("DestroyBlock");
    }

    /// <summary>
    /// Null or empty names give None without a warning. A cached name returns at once. Otherwise
    /// the clip is loaded dynamically, and AddClip caches it under its subdirectory-qualified path.
    /// Only a name that cannot be loaded logs a warning.
    /// </summary>
    public EnumAudioClip GetAudioClipEnum(string _clipName)
    {
        if (_clipName == null || _clipName.IsEmpty())
        {
            return EnumAudioClip.None;
        }
        if (clipNameEnumCache.ContainsKey(_clipName))
        {
            return clipNameEnumCache[_clipName];
        }
        EnumAudioClip tmpEnum = AddDynamicClip(_clipName);
        if (tmpEnum == EnumAudioClip.None)
        {
            Debug.LogWarning("Trying to access an audio clip with name '" + _clipName + "' but not found!");
        }
        return tmpEnum;
    }

    /// <summary>
    /// A cached name skips GetAudioClipEnum. An unknown name ends at None, which has no clips
    /// entry, so null comes back.
    /// </summary>
    public AudioClip GetAudioClip(string _clipName)
    {
        if (clipNameEnumCache.ContainsKey(_clipName))
            return GetAudioClip(clipNameEnumCache[_clipName]);
        return GetAudioClip(GetAudioClipEnum(_clipName));
    }

    public AudioClip GetAudioClip(EnumAudioClip _clipEnum)
    {
        bool tmpBool;
        return GetAudioClip(_clipEnum, out tmpBool);
    }

    /// <summary>
    /// The out flag is set before the lookup, so it holds a value even when the method returns
    /// null. Random.Range with int arguments excludes the upper bound, so three variants give index
    /// 0, 1 or 2.
    /// </summary>
    public AudioClip GetAudioClip(EnumAudioClip _clipEnum, out bool _bPlayAsOneShot)
    {
        _bPlayAsOneShot = true;
        if (playAsOneShotBoolCache.ContainsKey(_clipEnum))
        {
            _bPlayAsOneShot = playAsOneShotBoolCache[_clipEnum];
        }
        if (!clips.ContainsKey(_clipEnum))
            return null;
        AudioClip[] audioArray = clips[_clipEnum];
        if (audioArray.Length == 1)
        {
            return audioArray[0];
        }
        else if (audioArray.Length == 0)
        {
            return null;
        }
        else
        {
            return audioArray[UnityEngine.Random.Range(0, audioArray.Length)];
        }
    }

    /// <summary>
    /// The server's side of the sound: what a client's player plays is heard here and at the
    /// other clients.
    /// </summary>
    public AudioManager ServerAudio
    {
        // Returns this instance only while Network.isServer, otherwise null. ClientAudio does the
        // same for Network.isClient.
        get { return Network.isServer ? this : null; }
    }

    public AudioManager ClientAudio
    {
        get { return Network.isClient ? this : null; }
    }

    /// <summary>
    /// _entity must not be null, since both the local play and the package read it. The package
    /// carries the entity id, clip name and play mode and is sent on the Effects channel.
    /// </summary>
    public void PlaySoundFromPlayer(int _playerId, EntityBase _entity, string _clipName, EnumSoundPlayMode _playMode)
    {
        PlayLocalSound(_entity, _clipName, _playMode);
        NetPackage_AudioManagerClientMessage package = new NetPackage_AudioManagerClientMessage(_playerId, _entity.EntityId, _clipName, _playMode);
        // Not back to the player's own client, whose id is its player's.
        package.senderId = _playerId;
        SingletonMonoBehaviour<ConnectionManager>.Instance.SendToAllConnectedClients(NetworkNotificationType.Effects, package);
    }

    /// <summary>
    /// The clip plays once at the entity of this id, here only.
    /// </summary>
    public void PlayOneShot(int _entityId, string _clipName)
    {
        // Finds the GameManager by a scene search on every call. The entity found by id is passed
        // on unchecked.
        GameManager gameManager = (GameManager)UnityEngine.Object.FindObjectOfType(typeof(GameManager));
        PlayLocalSound(gameManager.World.GetEntity(_entityId), _clipName, EnumSoundPlayMode.OneShot);
    }

    /// <summary>
    /// Resolves the name on every call, so an unknown name hands a null clip to PlayAudio.
    /// </summary>
    public void PlayLocalSound(EntityBase _entity, string _clipName, EnumSoundPlayMode _playMode)
    {
        _entity.PlayAudio(GetAudioClip(_clipName), _playMode);
    }

    /// <summary>
    /// Returns null for ids that were never registered, including ids whose load failed.
    /// </summary>
    public string GetAudioClipName(EnumAudioClip _clipEnum)
    {
        if (clipEnumNameCache.ContainsKey(_clipEnum))
        {
            return clipEnumNameCache[_clipEnum];
        }
        return null;
    }
}
