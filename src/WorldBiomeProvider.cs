/// <summary>
/// Assigns a biome to each column from two seeded Perlin noise fields, temperature and humidity,
/// each shifted into the 0 to 1 range, and records the lowest and highest values seen. The
/// generators use the seed's hash with different offsets so their fields differ.
/// </summary>
public class WorldBiomeProvider{

    TS_PerlinNoise _temperaturePerlinGen;
    TS_PerlinNoise _humidityPerlinGen;
    TS_PerlinNoise _noisePerlinGen;

    /// <summary>
    /// The bounds start inverted (min 1, max 0) so the first sample replaces both.
    /// </summary>
    public double MinTemp = 1;
    public double MaxTemp = 0;

    public double MinHum = 1;
    public double MaxHum = 0;

    public enum Biome
    {
        MOUNTAINS,
        SNOW,
        DESERT,
        FOREST,
        PLAINS
    }

    public WorldBiomeProvider(string worldSeed)
    {
        _temperaturePerlinGen = new TS_PerlinNoise(worldSeed.GetHashCode() + 5);
        _humidityPerlinGen = new TS_PerlinNoise(worldSeed.GetHashCode() + 6);
        _noisePerlinGen = new TS_PerlinNoise(worldSeed.GetHashCode() + 12);
    }

    public float getHumidityAt(int x, int z)
    {
        double value = _humidityPerlinGen.fBm((x) * TerrainConfiguration.CONF_BASE_HUMI_FAKTOR, 0, TerrainConfiguration.CONF_BASE_HUMI_FAKTOR * z) + TerrainConfiguration.CONF_HUMIDITY_FAKTOR;
        // Shifts the noise sum toward 0 to 1 before clamping, so a value of 0.4 becomes 0.7.
        return (float)TeraMath.clamp((value + 1) / 2);
    }

    public float getTemperatureAt(int x, int z)
    {
        double value = _temperaturePerlinGen.fBm((x) * TerrainConfiguration.CONF_BASE_TEMP_FAKTOR, 0, TerrainConfiguration.CONF_BASE_TEMP_FAKTOR * z) + TerrainConfiguration.CONF_TEMPERATURE_FAKTOR;
        return (float)TeraMath.clamp((value + 1) / 2);
    }

    public Biome getBiomeAt(int x, int z)
    {
        double temp = getTemperatureAt(x, z);
        // Humidity is scaled by temperature, so cold columns read drier: temperature 0.2 and
        // humidity 0.9 give 0.18.
        double hum = getHumidityAt(x, z) * temp;
        
        #region Debug
        if (temp > MaxTemp)
            MaxTemp = temp;
        if (temp < MinTemp)
            MinTemp = temp;
        if (hum > MaxHum)
            MaxHum = hum;
        if (hum < MinHum)
            MinHum = hum;
        #endregion

        // The checks run in order, so overlapping ranges go to the first match; temperature 0.4
        // with humidity 0.18 fails all four and falls through to forest.
        if ((temp >= 0.5 && hum < 0.3) || temp > 0.9)
            return Biome.DESERT;
        if (hum >= 0.3 && hum <= 0.6 && temp >= 0.5)
            return Biome.PLAINS;
        if ((temp <= 0.3 && hum > 0.5) || temp < 0.12)
            return Biome.SNOW;
        if (hum >= 0.2 && hum <= 0.6 && temp < 0.5)
            return Biome.MOUNTAINS;

        return Biome.FOREST;
    }

    public Biome getBiomeAt(float x, float z)
    {
        // Adding 0.5 before flooring rounds to the nearest integer, with halves going up, so -2.5
        // becomes -2.
        return getBiomeAt(TeraMath.floorToInt(x + 0.5f), TeraMath.floorToInt(z + 0.5f));
    }
}
