/*
 * On start, replaces the shader of the assigned material with the water shader from the game
 * settings.
 */
using UnityEngine;

public class MaterialWaterShaderReassigner : MonoBehaviour
{
    [SerializeField]
    private Material _material;

    private void Start()
    {
        _material.shader = GameManager.Instance.settings.waterShader;
    }
}
