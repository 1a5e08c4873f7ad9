/// <summary>
/// Before base.Open, adds for each level portal the cell at its entry with y plus one. The empty
/// OnUpdate ignores touches.
/// </summary>
public class Tutor_43_1 : TutorMessage
{
    protected override void Init()
    {
        Name = "TutorMessage";
        base.Init();
    }

    protected override void Open()
    {
        var portals = AppModel.LevelModel.Metadata.Portals;
        foreach (var portal in portals)
        {
            TutorController.Data.Candies.Add(new Index2D(portal.Entry.x,portal.Entry.y+1));
        }
        base.Open();
    }
    protected override void OnUpdate()
    {
    }
}
