/// <summary>
/// The materials areas accept; each name doubles as a tag.
/// </summary>
public enum ConstructionMaterialType
{
    BOX,
    SAND,
    DIRT,
    ROAD
}
