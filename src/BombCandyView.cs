/// <summary>
/// The view of a bomb; its text shows the moves left before it blows.
/// </summary>
public class BombCandyView : BaseColoredCandyView
{
    public void SetTimer(int value)
    {
        var text = GetComponentInChildren<tk2dTextMesh>();
        text.text = value.ToString();
        text.Commit();
    }
}
