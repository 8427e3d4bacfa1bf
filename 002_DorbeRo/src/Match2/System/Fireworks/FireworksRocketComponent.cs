/*
 * Moves its object along a list of world-space points at a fixed speed. Once the last point is
 * reached, it notifies the single completion listener with the target position given to
 * MoveBoatToLandingZone. Each frame it steps toward the current point, advances when within 0.5
 * units, and eases its rotation toward the next point.
 */
using System;
using UnityEngine;

namespace Match2.System.Fireworks
{
    public class FireworksRocketComponent : MonoBehaviour
    {
        public event Action<Vector2> OnCompleteMove
        {
            add => _onCompleteMove.Add(value);
            remove => _onCompleteMove.Remove(value);
        }

        [SerializeField, Range(0.5f, 10f)] private float _speed = 9f;
        [SerializeField, Range(0.5f, 20f)] private float _rotationSpeed = 0.5f;

        public bool IsMove { get; private set; }
        
        private OneListener<Vector2> _onCompleteMove = new OneListener<Vector2>();
        
        private int _currentPoint;
        private Quaternion? _targetRotation;

        private Vector3[] _currentDirectionPoints;

        private Vector2 _targerPoint;

        private void Update()
        {
            if (!IsMove)
                return;

            // Facing only starts to change after the first point is reached, because the target
            // rotation is set when advancing.
            if (Vector3.Distance(transform.position, _currentDirectionPoints[_currentPoint]) < 0.5f)
            {
                if (_currentPoint == _currentDirectionPoints.Length - 1)
                {
                    IsMove = false;
                    _currentPoint = 0;
                    _onCompleteMove.SafeInvoke(_targerPoint);
                    return;
                }
                _currentPoint++;
                _targetRotation = Quaternion.LookRotation(_currentDirectionPoints[_currentPoint] - gameObject.transform.position);
            }   
           
            // MoveTowards caps the step at speed times frame time, e.g. 9 × 1/60 = 0.15 units per
            // frame at 60 fps.
            transform.position = Vector3.MoveTowards(transform.position, _currentDirectionPoints[_currentPoint],
                Time.deltaTime * _speed);
            
            if (_targetRotation.HasValue)
            {
                transform.rotation = Quaternion.Lerp(transform.rotation, _targetRotation.Value,
                    _rotationSpeed * Time.deltaTime);
            }
        }
        
        public void MoveBoatToLandingZone(Vector3[] path, Vector2 targetPosition)
        {
            _currentDirectionPoints = path;
            _currentPoint = 0;
            IsMove = true;
            _targerPoint = targetPosition;
        }
    }
}
