/*
 * An asset of goal-element animation settings, made of a list of per-element-type entries plus one
 * common entry. Get returns the first list entry whose ElementType matches and falls back to the
 * common entry when none does. Each entry keeps its inspector-set values in private serialized
 * fields and exposes them only through read-only properties. The field initializers supply the
 * defaults.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using Match2.Data;
using UnityEngine;

namespace Traveling
{
    [CreateAssetMenu(menuName = "Data/Match2/GoalAnimationPreferences", fileName = "GoalAnimationPreferences")]
    public class GoalAnimationPreferences : ScriptableObject
    {
        [SerializeField] private List<AnimationPreferencesData> _customPreferences;
        [SerializeField] private AnimationPreferencesData _commonPreferences;

        /// <summary> Gets preferencesData for given ElementType </summary>
        /// <param name="elementType"> ElementType of which data we want to get </param>
        public AnimationPreferencesData Get(ElementTypes elementType)
        {
            // List.Find returns the first match in list order, so if two entries share an
            // ElementType, only the earlier one can ever be returned.
            AnimationPreferencesData foundPreferences = _customPreferences.Find(e=> e.ElementType == elementType);
            // Find yields null when no entry matches, for example a type absent from the list, and
            // the common entry is returned instead.
            return foundPreferences != null ? foundPreferences : _commonPreferences;
        }

        [Serializable]
        public class AnimationPreferencesData
        {
            /// <summary>
            /// This defaults to ElementTypes.None. The common entry's type is never compared,
            /// because Get searches only the custom list.
            /// </summary>
            [SerializeField] private ElementTypes elementType = ElementTypes.None;
            public ElementTypes ElementType                   => elementType;
            
            [SerializeField] private float basicElementSpeed  = 15f;
            public  float BasicElementSpeed                   => basicElementSpeed;

            [SerializeField] private float additionalElementSpeed = 5f;
            public  float AdditionalElementSpeed                  => additionalElementSpeed;

            [SerializeField] private float basicMiddlePointHeight = 3f;
            public  float BasicMiddlePointHeight                  => basicMiddlePointHeight;

            /// <summary>
            /// The Range attributes limit these three values to 0..1 in the inspector slider. Code
            /// reading them gets whatever value was serialized.
            /// </summary>
            [SerializeField][Range(0f, 1f)] private float middlePointOrigin = 0.3f;
            public  float MiddlePointOrigin                                 => middlePointOrigin;

            [SerializeField][Range(0f, 1f)] private float scaleTimeDelta = 0.3f;
            public  float ScaleTimeDelta                                 => scaleTimeDelta;

            [SerializeField][Range(0f, 1f)] private float rotateTimeDelta = 0.3f;
            public  float RotateTimeDelta                                 => rotateTimeDelta;

            [SerializeField] private float elementMiddleScaleFactor = 1.5f;
            public  float  ElementMiddleScaleFactor                 => elementMiddleScaleFactor;

            [SerializeField] private float elementMiddleCcwRotation = -3f;
            public  float  ElementMiddleCCWRotation                 => elementMiddleCcwRotation;

            [SerializeField] private float elementMiddleCwRotation = 5f;
            public  float  ElementMiddleCWRotation                 => elementMiddleCwRotation;

            [SerializeField] private float elementPreTargetScaleFactor = 0.9f;
            public  float  ElementPreTargetScaleFactor                 => elementPreTargetScaleFactor;

            [SerializeField] private float elementTargetScaleDuration = 0.2f;
            public  float  ElementTargetScaleDuration                 => elementTargetScaleDuration;

            /// <summary>
            /// The DOTween easing applied to the element's move, InOutSine by default.
            /// </summary>
            [SerializeField] private Ease elementMoveEase = Ease.InOutSine;
            public  Ease  ElementMoveEase                 => elementMoveEase;
        }
    }
}
