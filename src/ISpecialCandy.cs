/// <summary>
/// A piece that fires once activated.
/// </summary>
public interface ISpecialCandy : ICandy
{
    bool IsActivated { get; }
    void Activate(bool isUserAction);
}
