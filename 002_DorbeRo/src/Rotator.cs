/*
 * Spins its object about Z at 20 × _coef degrees per second, also in edit mode.
 */
using UnityEngine;

[ExecuteInEditMode]
public class Rotator : MonoBehaviour
{
    [SerializeField] private float _coef;

    private void Update()
    {
        transform.Rotate(new Vector3(0,0, 20) * (Time.deltaTime * _coef));
    }
}
