/// <summary>
/// A two-dimensional array addressed by coordinates that may be negative: the offset is added to
/// each index.
/// </summary>
public class ArrayWithOffset<T>
{
	private T[,] data;

	private int offsetX;

	private int offsetY;

	public ArrayWithOffset(int _dimX, int _dimY)
	{
		this.data = new T[_dimX, _dimY];
		this.offsetX = _dimX / 2;
		this.offsetY = _dimY / 2;
	}

	public bool Contains(int _x, int _y)
	{
		int x = _x + this.offsetX, y = _y + this.offsetY;
		return x >= 0 && y >= 0 && x < this.data.GetLength(0) && y < this.data.GetLength(1);
	}

	public T this[int _x, int _y]
	{
		get { return this.data[_x + this.offsetX, _y + this.offsetY]; }
		set { this.data[_x + this.offsetX, _y + this.offsetY] = value; }
	}
}
