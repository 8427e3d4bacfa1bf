/*
 * Turns a pooled rocket view to face along its path without moving it; the movement comes from the
 * DOPath tween that FireworksFinallizationSystem starts on the same points. SetPath resets
 * progress, and Update advances to the next point whenever the rocket is within 0.5 units of the
 * current one, stopping after the last.
 */
using System;
using Match2.Assets.Script.View.Prefab;
using UnityEngine;

namespace Match2.System.Fireworks
{
    public class FireworksRotationComponent : PrefabItemView
    {
        [SerializeField, Range(0.5f, 10f)] private float _rotationSpeed = 2f;
        
        public bool IsMove;
        
        private int _currentPoint;
        private Quaternion? _targetRotation;

        private Vector3[] _currentDirectionPoints;

        private void Update()
        {
            if (!IsMove)
                return;
            if (!_targetRotation.HasValue)
            {
                var direction = _currentDirectionPoints[_currentPoint] - transform.position;
                // This is the angle about z in degrees from the x axis, e.g. a direction of (0, 1)
                // gives 90.
                var rotateZ = Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg;
                _targetRotation = Quaternion.AngleAxis(rotateZ, Vector3.forward);
            }

            if (Vector3.Distance(transform.position, _currentDirectionPoints[_currentPoint]) < 0.5f)
            {
                if (_currentPoint == _currentDirectionPoints.Length - 1)
                {
                    IsMove = false;
                    _currentPoint = 0;
                    _targetRotation = null;
                    return;
                }
                _currentPoint++;
                
                var direction = _currentDirectionPoints[_currentPoint] - transform.position;
                var rotateZ = Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg;
                _targetRotation = Quaternion.AngleAxis(rotateZ, Vector3.forward);
            }   

            if (_targetRotation.HasValue)
            {
                // Slerp by frame time times speed approaches the target angle gradually instead of
                // snapping to it.
                transform.rotation = Quaternion.Slerp(transform.rotation, _targetRotation.Value,
                    Time.deltaTime * _rotationSpeed);
            }
            
        }

        public void SetPath(Vector3[] path)
        {
            _currentDirectionPoints = path;
            _currentPoint = 0;
            _targetRotation = null;
            IsMove = true;
        }
    }
}
