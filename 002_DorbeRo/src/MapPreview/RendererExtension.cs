using System;
using System.Linq;
using UnityEngine;

namespace MapPreview
{
    /// <summary>
    /// Visibility tests for UI rects against the full screen area.
    /// </summary>
    public static class RendererExtension
    {
        private static int CountCornersVisibleFrom(this RectTransform rectTransform, Camera camera)
        {
            Rect screenBounds = new Rect(0f, 0f, Screen.width, Screen.height); // Screen space bounds (assumes camera renders across the entire screen)
            Vector3[] objectCorners = new Vector3[4];
            rectTransform.GetWorldCorners(objectCorners);
            
            int visibleCorners = 0;
            Vector3 tempScreenSpaceCorner; // Cached
            for (var i = 0; i < objectCorners.Length; i++)
            {
                // For a Screen Space Overlay canvas, the caller should pass null as the camera.
                tempScreenSpaceCorner = RectTransformUtility.WorldToScreenPoint(camera, objectCorners[i]); // Transform world space position of corner to screen space
                if (screenBounds.Contains(tempScreenSpaceCorner)) // If the corner is inside the screen
                {
                    visibleCorners++;
                }
            }
            return visibleCorners;
        }

        public static bool IsFullyVisibleFrom(this RectTransform rectTransform, Camera camera)
        {
            return CountCornersVisibleFrom(rectTransform, camera) == 4; // True if all 4 corners are visible
        }

        public static bool IsVisibleFrom(this RectTransform rectTransform, Camera camera)
        {
            return CountCornersVisibleFrom(rectTransform, camera) > 0; // True if any corners are visible
        }

        public static bool IsBottomMiddleVisible(this RectTransform rectTransform, Camera camera)
        {
            Rect screenBounds = new Rect(0f, 0f, Screen.width, Screen.height); // Screen space bounds (assumes camera renders across the entire screen)
            Vector3[] objectCorners = new Vector3[4];
            rectTransform.GetWorldCorners(objectCorners);
            Vector3 tempScreenSpaceCorner; // Cached
          
            // Corners run clockwise from bottom-left, so indices 0 and 3 are the bottom-left and
            // bottom-right corners.
            Vector3 middleBottom = (objectCorners[0] + objectCorners[3]) / 2;
            tempScreenSpaceCorner = RectTransformUtility.WorldToScreenPoint(camera, middleBottom); 
            if (screenBounds.Contains(tempScreenSpaceCorner))
            {
                return true;
            } else
            {
                return false;
            }
        }
        
        public static int CountVisibleCorners(this RectTransform rectTransform, Camera camera)
        {
            
            return CountCornersVisibleFrom(rectTransform, camera);
        }
    }
}
