/*
 * Holds scene name constants; Main names the main scene.
 */
namespace Constants
{
    public class  SceneNames
    {
        public static readonly string Main = "Main";
    }
}
