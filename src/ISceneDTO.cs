/// <summary>
/// Marker for data handed to a scene once it has loaded.
/// </summary>
public interface ISceneDTO
{
}
