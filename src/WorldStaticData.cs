/*
 * Loads the world's static game data from XML files in the platform's Data/Config folder in a
 * fixed order, and tears it down again. Init runs the loads once unless forced, sets bInitDone
 * only after its last step completes, and logs the time taken. LoadXmlFile maps a config name to
 * its loader, while CleanupXml and Cleanup release what those loaders and Init built. Cleanup
 * clears bInitDone, so a later Init loads everything again.
 */
using System;

public class WorldStaticData {
    private static bool bInitDone = false;

    /// <summary>
    /// _bForce skips the already-done check; with it false, a repeat call only logs and returns.
    /// </summary>
    public static void Init(bool _bForce, MeshDescriptionCollection _mdc, bool _bDediServer)
    {
        if (!_bForce && bInitDone)
        {
            Log.Out("WorldStaticData.Init() was already done");
            return;
        }
        MicroStopwatch microStopwatch = new MicroStopwatch();
        // Materials come first, and that step also runs AIDirectorData.InitStatic, which
        // ResolveBuffSmells later searches for smells.
        LoadConfig("materials");
        BlockDescriptions.descriptionsList = new MeshDescription[_mdc.meshes.Length];
        for (int i = 0; i < _mdc.meshes.Length; i++)
        {
            BlockDescriptions.descriptionsList[i] = _mdc.meshes[i];
            // The atlas class is looked up by its name string and built with its parameterless
            // constructor; on a dedicated server the third LoadTextureAtlas argument is false.
            Type type = Type.GetType(_mdc.meshes[i].TextureAtlasClass);
            TextureAtlas textureAtlas = (TextureAtlas)Activator.CreateInstance(type);
            textureAtlas.LoadTextureAtlas(i, _mdc, !_bDediServer);
            BlockDescriptions.descriptionsList[i].Init(i, textureAtlas);
        }
        // Blocks load after the mesh descriptions, and items load after blocks because the items
        // step builds items from the loaded blocks.
        LoadConfig("blocks");

        LoadConfig("buffs");
        LoadConfig("items");
        LoadConfig("entityclasses");

        GroupsFromXml.CreateGroups(new XmlFile(Helpers.PlatformDataFolder("Data/Config"), "groups"));
        SoundsFromXml.CreateSounds(new XmlFile(Helpers.PlatformDataFolder("Data/Config"), "sounds"));

        RecipesFromXml.LoadRecipies(new XmlFile(Helpers.PlatformDataFolder("Data/Config"), "recipes"));
        LootContainer.InitStatic();

        LootFromXml.LoadLootContainers(new XmlFile(Helpers.PlatformDataFolder("Data/Config"), "loot"));

        EntityGroupsFromXml.LoadEntityGroups(new XmlFile(Helpers.PlatformDataFolder("Data/Config"), "entitygroups").xmlDoc);
        // The spawning file is read once and passed to both the spawner-class loader and the
        // biome-spawning loader.
        XmlFile spawningFile = new XmlFile(Helpers.PlatformDataFolder("Data/Config"), "spawning");
        EntitySpawnerClassesFromXml.LoadEntitySpawnerClasses(spawningFile.xmlDoc);
        BiomeSpawningFromXml.Load(spawningFile);
        BiomesFromXml.Load(new XmlFile(Helpers.PlatformDataFolder("Data/Config"), "biomes"));

        // Runs after buffs and materials are loaded; a buff naming a smell that AIDirectorData
        // cannot find aborts Init with an exception, which leaves bInitDone false.
        ResolveBuffSmells();
        EntityFactory.InitStatic();
        bInitDone = true;
        Log.Out(string.Format("WorldStaticData.Init() needed {0:F3}ms", Helpers.md0045(microStopwatch.ElapsedMilliseconds)));
    }

    private static void LoadConfig(string _name)
    {
        LoadXmlFile(_name, new XmlFile(Helpers.PlatformDataFolder("Data/Config"), _name));
    }

    /// <summary>
    /// Names are matched exactly and case-sensitively; a name other than the five handled here does
    /// nothing.
    /// </summary>
    public static void LoadXmlFile(string _name, XmlFile _xmlFile)
    {
        if (_name.Equals("materials"))
        {
            AIDirectorData.InitStatic();
            MaterialsFromXml.CreateMaterials(_xmlFile);
            return;
        }
        if (_name.Equals("blocks"))
        {
            Block.InitializeBlocks();
            BlocksFromXml.CreateBlocks(_xmlFile);
            return;
        }
        if (_name.Equals("buffs"))
        {
            BuffsFromXml.CreateBuffs(_xmlFile);
            return;
        }
        if (_name.Equals("items"))
        {
            ItemBase.InitStatic();
            // Items generated from blocks are created before the XML items, and block siblings and
            // item late init run only once all items exist.
            ItemsFromXml.CreateItemsFromBlocks();
            ItemsFromXml.CreateItems(_xmlFile);
            Block.ResolveAllSiblings();
            ItemBase.LateInitAll();
            return;
        }
        if (!_name.Equals("entityclasses"))
        {
            return;
        }
        EntityClassesFromXml.LoadEntityClasses(_xmlFile);
    }

    private static void ResolveBuffSmells()
    {
        foreach (MultiBuffClass buff in MultiBuffClass.s_classes.Values)
        {
            if (buff.SmellName != null && !AIDirectorData.FindSmell(buff.SmellName, out buff.Smell))
            {
                throw new Exception("Buff '" + buff.Name + "' is referencing a smell that doesn't exist '" + buff.SmellName + "'!");
            }
        }
    }

    /// <summary>
    /// The blocks name also clears AIDirectorData and the buff classes, which the materials and
    /// buffs loads filled.
    /// </summary>
    public static void CleanupXml(string _name)
    {
        if (_name.Equals("blocks"))
        {
            AIDirectorData.Cleanup();
            MultiBuffClass.CleanupClasses();
            Block.ClearBlocks();
            return;
        }
        if (_name.Equals("items"))
        {
            ItemBase.Cleanup();
            return;
        }
        if (_name.Equals("entityclasses"))
        {
            EntitySpawnerClass.Cleanup();
        }
    }

    public static void Cleanup()
    {
        CleanupXml("blocks");
        CleanupXml("items");
        CleanupXml("entityclasses");
        AudioManager.AudioManagerConfig.Cleanup();
        CraftingManager.Cleanup();
        Groups.Cleanup();
        LootContainer.Cleanup();
        EntityClass.Cleanup();
        EntityGroups.Cleanup();
        EntityFactory.Cleanup();
        // Assumes Init has filled BlockDescriptions.descriptionsList. Otherwise this loop throws on the array.
        foreach (MeshDescription meshDescription in BlockDescriptions.descriptionsList)
        {
            meshDescription.textureAtlas.Cleanup();
        }
        MeshDescription.Cleanup();
        // Lets the next Init load everything again without _bForce.
        bInitDone = false;
    }
}
