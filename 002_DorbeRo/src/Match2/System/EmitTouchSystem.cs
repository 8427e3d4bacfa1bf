/*
 * Reads mouse or touch input each frame and writes the world-space point into the TouchPosition of
 * one input entity, which the reactive input systems then collect. The constructor raises the
 * TouchBegan flag, and Initialize takes its entity as _touchEntity before clearing the flag, so
 * every later touch replaces the position on that same entity. While a tutorial is active, clicks
 * go to the tutorial service and the input-block check is skipped. Otherwise a position is written
 * only when the board isn't locked, no finalization is running and the pointer is not over UI.
 */
using Entitas;
using Match2.Services;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Match2.System
{
    public class EmitTouchSystem : IInitializeSystem, IExecuteSystem
    {
        private readonly InputContext _context;
        private InputEntity _touchEntity;
        private Camera _camera;

        private ServicesContext _services;
        
        public EmitTouchSystem(Contexts contexts, ServicesContext servicesContext)
        {
            _context = contexts.input;
            // Camera.main is read once here; every later conversion uses this cached camera.
            _camera = Camera.main;
            _context.isTouchBegan = true;
            _services = servicesContext;
        }

        public void Initialize()
        {
            // The captured entity is the only one this system ever writes to.
            _touchEntity = _context.touchBeganEntity;
            _context.isTouchBegan = false;
        }

        public void Execute()
        {
            // The tutorial branch runs before the IsInputBlock check, so a tutorial still gets
            // clicks while input is blocked.
            if (_services.Tutorial.IsActiveTutorial)
            {
                if (Input.touchSupported)
                {
                    HandleTouchTutorial();
                }
                else
                {
                    HandleMouseTutorial();
                }

                return;
            }

            if (Match2Events.IsInputBlock)
            {
                return;
            }

            if (Input.touchSupported)
            {
                HandleTouch();
            }
            else
            {
                HandleMouse();
            }
        }
        
        private void HandleMouse()
        {
            // Both branches check the UI, so a click over the UI is not emitted.
            if (Input.GetMouseButtonDown(0)
                && !_services.GameBoard.LockTouch 
                && !EventSystem.current.IsPointerOverGameObject()
                && _context.isTouchBegan
                && !_services.Match2Finalization.IsActiveFinalization
                && _touchEntity.isEnabled)
            {
                _touchEntity.ReplaceTouchPosition(_camera.ScreenToWorldPoint(Input.mousePosition));
            }

            #region mainMenuFinalization touch
            if (Input.GetMouseButtonDown(0)
            && !_services.GameBoard.LockTouch
            && !EventSystem.current.IsPointerOverGameObject()
            && _context.isTouchBegan
            && !_services.Match2Finalization.IsActiveFinalization
            && _touchEntity.isEnabled)
            {
                _touchEntity.ReplaceTouchPosition(_camera.ScreenToWorldPoint(Input.mousePosition));
            }
            #endregion
        }

        /// <summary>
        /// True when any EventSystem raycaster hits something at the current mouse position; this
        /// is how the touch path detects UI.
        /// </summary>
        public bool IsOnUI()
        {
            PointerEventData pointerEventData = new PointerEventData( EventSystem.current );
            pointerEventData.position = new Vector2( Input.mousePosition.x, Input.mousePosition.y );

            global::System.Collections.Generic.List<RaycastResult> raycastResultList = new global::System.Collections.Generic.List<RaycastResult>();
            EventSystem.current.RaycastAll( pointerEventData, raycastResultList );
            return raycastResultList.Count > 0;
        }
        
        private void HandleTouch()
        {
            // Exactly one finger is required; with two or more, nothing is emitted from this
            // block.
            if (Input.touchCount == 1
                && !_services.GameBoard.LockTouch
                && _context.isTouchBegan
                && !IsOnUI()
                && !_services.Match2Finalization.IsActiveFinalization)
            {
                Touch touch = Input.touches[0];
                switch (touch.phase)
                {
                    case TouchPhase.Began:
                        if (_touchEntity.isEnabled)
                        {
                            _touchEntity.ReplaceTouchPosition(_camera.ScreenToWorldPoint(touch.position));
                        }
                        // Returning after a Began touch keeps the mouse check below from writing
                        // the position a second time in the same frame; other phases fall through
                        // to it.
                        return;
                }
            }

            #region mainMenuFinalization touch
            // Runs even on touch devices when a mouse press is reported, with the same UI check
            // as above.
            if (Input.GetMouseButtonDown(0)
            && !_services.GameBoard.LockTouch
            && !IsOnUI()
            && _context.isTouchBegan
            && !_services.Match2Finalization.IsActiveFinalization
            && _touchEntity.isEnabled)
            {
                _touchEntity.ReplaceTouchPosition(_camera.ScreenToWorldPoint(Input.mousePosition));
            }
            #endregion
        }
        
        private void HandleTouchTutorial()
        {
            // Unlike the normal path, no lock, finalization or UI check applies here.
            if (Input.touchCount == 1)
            {
                Touch touch = Input.touches[0];
                switch (touch.phase)
                {
                    case TouchPhase.Began:
                        if (_touchEntity.isEnabled)
                        {
                            _services.Tutorial.ClickItemByPosition(_camera.ScreenToWorldPoint(touch.position), _touchEntity);
                        }
                        break;
                }

                return;
            }
        }

        private void HandleMouseTutorial()
        {
            if (Input.GetMouseButtonDown(0) && _touchEntity.isEnabled)
            {
                // The same hand-off as the touch tutorial path, driven by the left mouse button.
                _services.Tutorial.ClickItemByPosition(_camera.ScreenToWorldPoint(Input.mousePosition), _touchEntity);
            }
        }
    }
}
