/// <summary>
/// Adds no members; it is a pool typed by itself over its generic base.
/// </summary>
public class UnitListItemPool : NGUIPool<UnitListItemPool>
{
}
