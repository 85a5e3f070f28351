/// <summary>
/// A* 寻路的格子：坐标、编号、父格子编号、G（已走步数）、H（估算剩余步数）
/// </summary>
public class AStartCell {

	public int X;

	public int Y;

	/// <summary>
	/// Built as "c", x, "-", y, so (3, 12) gives "c3-12". The dash keeps (1, 23) and (12, 3) apart.
	/// </summary>
	public string Cid;

	public string FatherCellId = string.Empty;

	private int G;

	private int H;

	public AStartCell(int x, int y)
	{
		X = x;
		Y = y;
		Cid = "c" + x + "-" + y;
	}

	public void SetG(int g)
	{
		G = g;
	}

	public int GetG()
	{
		return G;
	}

	public void SetH(int h)
	{
		H = h;
	}

	public int GetF()
	{
		return G + H;
	}
}
