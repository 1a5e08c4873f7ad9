/// <summary>
/// A special piece that fires twice; ActivationIndex counts its blasts.
/// </summary>
public interface ITwoActivationCandy
{
    int ActivationIndex { get; set; }
}
