/// <summary>
/// Obstacle contract reporting whether it has layers and how many.
/// </summary>
public interface IMultilayeredObstacle
{
    bool HaveLayers();
    int GetLayersCount();
}
