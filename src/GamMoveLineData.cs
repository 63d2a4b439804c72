/// <summary>
/// Holds integer x and y values and a flag marking movement as enabled.
/// </summary>
public class GamMoveLineData
{
    public int x;
    public int y;
    public bool isEnableMove;

    public GamMoveLineData(int x, int y, bool isEnableMove)
    {
        this.x = x;
        this.y = y;
        this.isEnableMove = isEnableMove;
    }
}
