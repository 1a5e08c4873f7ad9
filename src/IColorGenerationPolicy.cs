/// <summary>
/// How new candies' colours are drawn: SameColorWeight scales the chance of the colour of the
/// candy a new one lands on (below 1 makes matches rarer, above 1 more frequent).
/// </summary>
public interface IColorGenerationPolicy
{
    string Name { get; }
    float SameColorWeight { get; }
}
