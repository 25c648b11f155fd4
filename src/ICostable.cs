/// <summary>
/// Anything with an integer price exposes it through this property.
/// </summary>
public interface ICostable
{
    int Price { get; }
}
