/*
 * Picks the GameObject under the pointer by casting a ray from the main camera through the current
 * input position plus a screen-space offset. Callers configure the picker once with InitPicker,
 * then call one of the UpdatePickerFrame overloads every frame. Each call classifies the frame as
 * DOWN, UP or NONE from Util's input checks. It raycasts on a press, and also on a release when
 * touch-up picking was enabled. The two overloads differ only in whether the world hit point is
 * also returned.
 */
using UnityEngine;

namespace FENNODEX
{
    public class ObjectPicker : MonoBehaviour
    {
        GameObject _target;
        Vector3 _mousePos;
        int _layerMask;
        bool _whenTouchUp;
        MouseState _mouseState;

        public ObjectPicker(){}

        /// <summary>
        /// Stores the flag that both UpdatePickerFrame overloads read. Without this call
        /// _whenTouchUp stays false, so only presses pick an object.
        /// </summary>
        public void InitPicker(int layerMask, bool whenTouchUp = false)
        {
            _layerMask = layerMask;
            _whenTouchUp = whenTouchUp;
        }

        // 마우스 왼쪽버튼 클릭되었을때 드래그할 object를 가져온다.
        public MouseState UpdatePickerFrame(out GameObject pickObj, Vector3 posOffset)
        {
            // Cleared first so that NONE frames, and UP frames without touch-up picking, report
            // null.
            pickObj = null;
            // The press is tested before the release, so a frame where both checks are true is
            // reported as DOWN.
            if (Util.GetInputDown())
            {
                pickObj = GetClickedObject(posOffset);
                _mouseState = MouseState.DOWN;
            }
            else if (Util.GetInputUp())
            {
                if (_whenTouchUp)
                {
                    pickObj = GetClickedObject(posOffset);
                }
                _mouseState = MouseState.UP;
            }
            else
            {
                _mouseState = MouseState.NONE;
            }

            if (_mouseState == MouseState.DOWN)
            {

            }

            return _mouseState;
        }


        /// <summary>
        /// Classifies the frame the same way as the overload above. hitPoint stays Vector3.zero on
        /// any frame where no raycast is made.
        /// </summary>
        public MouseState UpdatePickerFrame(out GameObject pickObj, Vector3 posOffset, out Vector3 hitPoint)
        {
            pickObj = null;
            hitPoint = Vector3.zero;
            if (Util.GetInputDown())
            {
                pickObj = GetClickedObject(posOffset, out hitPoint);
                _mouseState = MouseState.DOWN;
            }
            else if (Util.GetInputUp())
            {
                if (_whenTouchUp)
                {
                    pickObj = GetClickedObject(posOffset, out hitPoint);
                }
                _mouseState = MouseState.UP;
            }
            else
            {
                _mouseState = MouseState.NONE;
            }

            if (_mouseState == MouseState.DOWN)
            {

            }

            return _mouseState;
        }

        GameObject GetClickedObject(Vector3 posOffset)
        {
            RaycastHit hit;
            GameObject target = null;
            Vector3 touchPos = Util.GetInputPosition();
            // The offset is in screen pixels and is applied before the ray is built. For example,
            // an offset of (0, 50, 0) tests the point 50 pixels above the touch.
            touchPos += posOffset;
            Ray ray = Camera.main.ScreenPointToRay(touchPos);
            // The target stays null when no collider is hit. Otherwise it is the GameObject of the
            // first collider along the ray.
            if (Physics.Raycast(ray.origin, ray.direction * 10, out hit))
            {
                target = hit.collider.gameObject;
            }
            // Only draws a debug line in the Scene view and does not affect the returned target.
            Debug.DrawLine(ray.origin, hit.point, Color.red);
            return target;
        }


        GameObject GetClickedObject(Vector3 posOffset, out Vector3 hitPoint)
        {
            RaycastHit hit;
            GameObject target = null;
            Vector3 touchPos = Util.GetInputPosition();
            touchPos += posOffset;
            Ray ray = Camera.main.ScreenPointToRay(touchPos);
            if (Physics.Raycast(ray.origin, ray.direction * 10, out hit))
            {
                target = hit.collider.gameObject;
            }
            hitPoint = hit.point;
            Debug.DrawLine(ray.origin, hit.point, Color.red);
            return target;
        }
    }

}
