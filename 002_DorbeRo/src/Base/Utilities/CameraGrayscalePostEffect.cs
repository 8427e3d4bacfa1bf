/*
 * Fades the camera image and a set of scene materials between normal and grayscale over a fixed
 * time. Setting Grayscale swaps the chosen building and road materials to their grayscale shaders,
 * by re-running OnDisable then OnEnable, and starts a timer. Each OnRenderImage turns the elapsed
 * time into an amount from 0 to 1 and writes it to those materials and to the blit material. The
 * component disables itself once a fade back to None has finished.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Base.Utilities
{
    [ExecuteInEditMode]
    [RequireComponent(typeof(Camera))]
    public sealed class CameraGrayscalePostEffect : MonoBehaviour
    {
        private const string GrayScaleAmountMaterialKey = "_GrayscaleAmount";

        [SerializeField]
        private Shader _shader;

        [SerializeField]
        private float _timeOfTransition;
        [SerializeField]
        private ShaderSwitchData[] _buildingsData;
        [SerializeField]
        private ShaderSwitchData[] _roadsData;

        private Material _material;
        private readonly Dictionary<Material, ShaderSwitchData> _shadersMap;
        /// <summary>
        /// Bit flags tested against GrayscaleType.Buildings and GrayscaleType.Roads; None means the
        /// effect is fading out or off.
        /// </summary>
        private GrayscaleType _grayscale;
        private float _grayscaleAmount;
        /// <summary>
        /// Time.time at which the current transition ends; set by the Grayscale setter.
        /// </summary>
        private float _finishTransition;

        public CameraGrayscalePostEffect()
        {
            _shadersMap = new Dictionary<Material, ShaderSwitchData>();
            _grayscale = GrayscaleType.None;
        }

        /// <summary>
        /// Stores each material's current shader as its Normal one so EnableGrayscaleShaders can
        /// restore it. Union drops an entry listed in both arrays, but two different entries with
        /// the same Material make Dictionary.Add throw.
        /// </summary>
        private void Awake()
        {
            foreach (ShaderSwitchData data in _buildingsData.Union(_roadsData))
            {
                data.Normal = data.Material.shader;
                _shadersMap.Add(data.Material, data);
            }
        }

        private void Start()
        {
            if (SupportEffect && _grayscale == GrayscaleType.None)
            {
                enabled = false;
            }
        }

        private void OnEnable()
        {
            EnableGrayscaleShaders(_buildingsData, (_grayscale & GrayscaleType.Buildings) != 0);
            EnableGrayscaleShaders(_roadsData, (_grayscale & GrayscaleType.Roads) != 0);
        }

        private void OnDisable()
        {
            EnableGrayscaleShaders(_buildingsData, false);
            EnableGrayscaleShaders(_roadsData, false);
            if (_material)
            {
                DestroyImmediate(_material);
            }
        }

        /// <summary>
        /// Created lazily with HideAndDontSave so it is not saved with the scene; OnDisable
        /// destroys it and the next render recreates it.
        /// </summary>
        private Material Material
        {
            get
            {
                if (_material == null)
                {
                    _material = new Material(_shader)
                    {
                        hideFlags = HideFlags.HideAndDontSave
                    };
                }

                return _material;
            }
        }

        private void OnRenderImage(RenderTexture source, RenderTexture destination)
        {
            if (_grayscale != GrayscaleType.None)
            {
                // With _timeOfTransition 2 and the setter called at time 10 (finish 12): at 11 the
                // amount is 1 - 1/2 = 0.5, and at 13 it would be 1.5, clamped to 1. Fading out
                // from the same start, time 11 gives 1/2 = 0.5 and any time past 12 gives 0.
                _grayscaleAmount = Mathf.Min(1f, 1f - (_finishTransition - Time.time) / _timeOfTransition);
            }
            else
            {
                _grayscaleAmount = Mathf.Max(0f, (_finishTransition - Time.time) / _timeOfTransition);
            }
            foreach (ShaderSwitchData data in _roadsData)
            {
                data.Material.SetFloat(GrayScaleAmountMaterialKey, _grayscaleAmount);
            }
            foreach (ShaderSwitchData data in _buildingsData)
            {
                data.Material.SetFloat(GrayScaleAmountMaterialKey, _grayscaleAmount);
            }

            Material.SetFloat(GrayScaleAmountMaterialKey, _grayscaleAmount);
            Graphics.Blit(source, destination, Material);
            // Only a finished fade-out turns the component off; while grayscale is on it keeps
            // rendering at amount 1.
            if (Time.time > _finishTransition && _grayscale == GrayscaleType.None)
            {
                enabled = false;
            }
        }

        public GrayscaleType Grayscale
        {
            set
            {
                if (!SupportEffect)
                {
                    return;
                }

                if (_grayscale != value)
                {
                    _grayscale = value;
                    // Toggling enabled runs OnDisable, which restores normal shaders and destroys
                    // the blit material, then OnEnable, which applies grayscale shaders for the
                    // new flags.
                    enabled = false;
                    enabled = true;
                    _finishTransition = Time.time + _timeOfTransition;
                }
            }
        }

        private void EnableGrayscaleShaders(ShaderSwitchData[] datas, bool isEnabled)
        {
            Shader changedShader;
            foreach (ShaderSwitchData data in datas)
            {
                changedShader = isEnabled ? data.Grayscale : data.Normal;
                // Skips the assignment when the material already uses the target shader.
                if (data.Material.shader.Equals(changedShader))
                {
                    continue;
                }
                data.Material.shader = changedShader;
            }
        }

        private bool SupportEffect => SystemInfo.supportsImageEffects && _shader && _shader.isSupported;
    }
}
