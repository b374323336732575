/// <summary>
/// A cell of the board in whole numbers
/// </summary>
public class VecInt3D
{
    public int x;
    public int y;
    public int z;

    public VecInt3D(int x, int y, int z)
    {
        this.x = x;
        this.y = y;
        this.z = z;
    }
}
