/*
 * Render mode for UI particles: Billboard or StreachedBillboard.
 */
namespace UiParticles
{
    public enum UiParticleRenderMode
    {
        Billboard,
        StreachedBillboard
    }
}
