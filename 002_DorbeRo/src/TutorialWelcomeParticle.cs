/*
 * Replays a glow particle every particleLoopTime seconds, using coroutines run on a MonoBehaviour
 * supplied by the caller.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Debug = CustomDebugLogger;

[System.Serializable]
public class TutorialWelcomeParticle
{
    [SerializeField] private float particleLoopTime = 0;
    [SerializeField] private ParticleSystem glowParticle = default;
    
    private MonoBehaviour coorutineGO;

    public void PlayParticle(MonoBehaviour playOnGO)
    {
        coorutineGO = playOnGO;
        coorutineGO.StartCoroutine(PlayGlow());
    }
    
    private IEnumerator PlayGlow()
    {
        yield return new WaitForSeconds(particleLoopTime);
        glowParticle.Play();
        // Each pass starts a new coroutine on the host, so the loop repeats while the host runs;
        // each PlayParticle call adds another loop.
        coorutineGO.StartCoroutine(PlayGlow());
    }
}
