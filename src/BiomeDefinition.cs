/*
 * Holds one biome's id, display name, color and radiation level, plus three lists of layers,
 * decoration blocks and decoration models. The constructor starts each list empty, and the add
 * methods append in call order with no duplicate check. ToString gives only the name.
 */
using System.Collections.Generic;

public class BiomeDefinition
{
    public byte m_Id;
    public string m_sBiomeName;
    public uint m_uiColor;
    public int m_RadiationLevel;
    public List<BiomeLayer> m_Layers;
    public List<BiomeBlock> m_DecoBlocks;
    public List<BiomeModelDecoration> m_DecoModels;

    public BiomeDefinition(byte _id, string _name, uint _color, int _radiationLevel)
    {
        m_Id = _id;
        m_sBiomeName = _name;
        m_uiColor = _color;
        m_RadiationLevel = _radiationLevel;
        m_Layers = new List<BiomeLayer>();
        m_DecoBlocks = new List<BiomeBlock>();
        m_DecoModels = new List<BiomeModelDecoration>();
    }
    public void addLayer(BiomeLayer _layer)
    {
        m_Layers.Add(_layer);
    }
    public void addDecoBlock(BiomeBlock _deco)
    {
        m_DecoBlocks.Add(_deco);
    }
    public void addDecoModel(BiomeModelDecoration _deco)
    {
        m_DecoModels.Add(_deco);
    }
    public override string ToString()
    {
        return m_sBiomeName;
    }

}
