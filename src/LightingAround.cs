/// <summary>
/// The light of a block and its six neighbours.
/// </summary>
public class LightingAround
{
	public enum Pos
	{
		Middle,
		X0,
		X1,
		Z0,
		Z1,
		Y0,
		Y1
	}

	private Lighting[] lights;

	public LightingAround(Lighting _middle, Lighting _x0, Lighting _x1, Lighting _z0, Lighting _z1, Lighting _y0, Lighting _y1)
	{
		lights = new Lighting[] { _middle, _x0, _x1, _z0, _z1, _y0, _y1 };
	}

	public Lighting this[Pos _pos]
	{
		get { return lights[(int)_pos]; }
	}
}
