/*
 * Works out at run time which build target and which mobile texture subtarget suit the running
 * device. BuildTarget maps Application.platform to a BuildTarget value. IsMobile and TextureTarget
 * both read it, and TextureTarget then picks a format from the TextureFormatSupports checks and
 * the screen size. Nothing is cached, so each read checks again.
 */
using Managers;
using MVC.Applications;
using RSG;
using UnityEngine;

namespace Base
{
    public class BundleRuntimeUtils
    {
        /// <summary>
        /// Matched case-sensitively inside SystemInfo.graphicsDeviceName, so an Android GPU whose
        /// name contains it gets PVRTC even when the PVRTC check fails.
        /// </summary>
        private const string kPoverVR = "PowerVR";
        /// <summary>
        /// PVRTC falls back to Generic when the shorter screen side is at most this many pixels.
        /// </summary>
        private const int kMinScreenHeight = 640;

        public static MobileTextureSubtarget TextureTarget
        {
            get
            {
                var targent = MobileTextureSubtarget.Generic;
                // Platforms other than iOS and Android keep Generic.
                switch (BuildTarget)
                {
                    case BuildTarget.iOS:
                        if (TextureFormatSupports.ASTC) {
                            targent = MobileTextureSubtarget.ASTC;
                        } else {
                            targent = MobileTextureSubtarget.PVRTC;
                        }
                        break;
                    // Android takes the first check that passes, in the order ASTC, ATC, DXT,
                    // PVRTC, ETC2; if none passes it stays Generic.
                    case BuildTarget.Android:
                        if (TextureFormatSupports.ASTC) {
                            targent = MobileTextureSubtarget.ASTC;
                        } else if (TextureFormatSupports.ATC) {
                            targent = MobileTextureSubtarget.ATC;
                        } else if (TextureFormatSupports.DXT) {
                            targent = MobileTextureSubtarget.DXT;
                        } else if (TextureFormatSupports.PVRTC || SystemInfo.graphicsDeviceName.Contains(kPoverVR)) {
                            targent = MobileTextureSubtarget.PVRTC;
                        } else if (TextureFormatSupports.ETC2) {
                            targent = MobileTextureSubtarget.ETC2;
                        }
                        break;
                }
                
                // Example: a 640x1136 screen has a shorter side of 640, which is not above 640, so
                // PVRTC becomes Generic; a 750x1334 screen keeps PVRTC.
                if (targent == MobileTextureSubtarget.PVRTC && Mathf.Min(Screen.width, Screen.height) <= kMinScreenHeight) {
                    return MobileTextureSubtarget.Generic;
                }

                return targent;
            }
        }

        public static bool IsMobile { get { return BuildTarget == BuildTarget.Android || BuildTarget == BuildTarget.iOS; } }

        public static BuildTarget BuildTarget
        {
            get
            {
                // Platforms not listed, such as the Linux editor, give NoTarget, which makes
                // IsMobile false and TextureTarget Generic.
                var buildTarget = BuildTarget.NoTarget;
                switch (Application.platform)
                {
                    case RuntimePlatform.Android:
                        buildTarget = BuildTarget.Android;
                        break;
                    case RuntimePlatform.IPhonePlayer:
                        buildTarget = BuildTarget.iOS;
                        break;
                    case RuntimePlatform.WebGLPlayer:
                        buildTarget = BuildTarget.WebGL;
                        break;
                    case RuntimePlatform.WindowsPlayer:
                    // The Windows and macOS editors report the same target as their standalone
                    // players.
                    case RuntimePlatform.WindowsEditor:
                        buildTarget = BuildTarget.StandaloneWindows;
                        break;
                    case RuntimePlatform.LinuxPlayer:
                        buildTarget = BuildTarget.StandaloneLinux;
                        break;
                    case RuntimePlatform.OSXPlayer:
                    case RuntimePlatform.OSXEditor:
                        buildTarget = BuildTarget.StandaloneOSX;
                        break;
                }

                return buildTarget;
            }
        }
    }
}
