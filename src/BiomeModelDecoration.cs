/*
 * Holds a model name with a lower and upper probability bound, set once through the constructor.
 */
using System;

public class BiomeModelDecoration
{
    public String m_sModelName;
    public double m_dProbabilityMin;
    public double m_dProbabilityMax;

    public BiomeModelDecoration(String _name, double _min, double _max)
    {
        m_sModelName = _name;
        m_dProbabilityMin = _min;
        m_dProbabilityMax = _max;
    }
}
