/*
 * Coroutines that make the power-up animators play an "AttractAttention" clip. Attract keeps
 * picking random animators in an endless loop, while AttractAlternative plays the first three
 * once, one after another. OnDisable stops the coroutine held in _animCoro, if one is stored.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class AttractAttentionPowerUp : MonoBehaviour
{
    [SerializeField] private Animator[] _attractAttention;
    [SerializeField] private Image[] _isActive;

    private IEnumerator _animCoro = null;
    
    private void OnEnable()
    {
    }

    /// <summary>
    /// Waits 2.5 s, then loops forever: it draws a random index that differs from the previous one
    /// and redraws while that index's _isActive image is shown in the hierarchy. It then plays the
    /// clip and waits 2 s.
    /// </summary>
    private IEnumerator Attract()
    {
        yield return new WaitForSeconds(2.5f);

        int rndLast = 0;
        int rnd = 0;
        
        while (true)
        {
			do 
			{
                do 
                {
                    rnd = UnityEngine.Random.Range(0, _attractAttention.Length);
                    // Each draw yields a frame, so when every _isActive image is shown the loop
                    // keeps polling across frames and does not lock up one frame.
                    yield return null;
                } while (rndLast == rnd);
                rndLast = rnd;
            } while (_isActive[rnd].gameObject.activeInHierarchy);

            _attractAttention[rnd].Play("AttractAttention");
            yield return new WaitForSeconds(2f);
        }
    }

    /// <summary>
    /// Needs at least three animators. Indices 0, 1 and 2 start 0.8 s, 0.95 s and 1.1 s after the
    /// coroutine starts.
    /// </summary>
    private IEnumerator AttractAlternative()
    {
        yield return new WaitForSeconds(0.8f);
        _attractAttention[0].Play("AttractAttention");
        yield return new WaitForSeconds(0.15f);
        _attractAttention[1].Play("AttractAttention");
        yield return new WaitForSeconds(0.15f);
        _attractAttention[2].Play("AttractAttention");
    }

    private void OnDisable()
    {
        if (_animCoro != null)
        {
            StopCoroutine(_animCoro);
        }
    }
}
