// Stand-in for UnityEngine.PostProcessing (Unity's post-processing stack v1): a camera's effects profile is kept and nothing is drawn.
namespace UnityEngine.PostProcessing
{
    public class PostProcessingProfile : ScriptableObject { }

    public class PostProcessingBehaviour : MonoBehaviour
    {
        public PostProcessingProfile profile;
    }
}
