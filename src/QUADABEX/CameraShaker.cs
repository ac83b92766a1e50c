/*
 * Moves its object's local position by coroutine-driven offsets and puts it back where it rested
 * when each move ends. A new shake or punch stops the one running. The rest point is captured only
 * when no move is in progress, so a move cut off midway does not adopt its displaced position as
 * the new rest.
 */
using System.Collections;
using UnityEngine;

namespace QUADABEX
{
    /// <summary>
    /// Shakes or punches the object it sits on (the camera's parent) around its resting local
    /// position.
    /// </summary>
    public class CameraShaker : MonoBehaviour
    {
        private Vector3 _originLocalPosition;
        private bool _isMoving = false;

        public void Shake(float intensity, float durationTime)
        {
            StartMove(ShakeMove(intensity, durationTime));
        }

        /// <summary>
        /// Moves by amount and swings back to rest over time.
        /// </summary>
        public void Punch(Vector3 amount, float time)
        {
            StartMove(PunchMove(amount, time));
        }

        private void StartMove(IEnumerator move)
        {
            StopAllCoroutines();
            if (_isMoving == false)
            {
                _originLocalPosition = transform.localPosition;
            }

            _isMoving = true;
            StartCoroutine(move);
        }

        private IEnumerator ShakeMove(float intensity, float durationTime)
        {
            float time = 0f;
            while (time < durationTime)
            {
                // Strength falls linearly to zero: intensity 0.5 over 1 second allows offsets up
                // to 0.25 at half time. Only x and y move.
                float power = intensity * (1f - time / durationTime);
                transform.localPosition = _originLocalPosition + new Vector3(Random.Range(-power, power), Random.Range(-power, power), 0f);
                time += Time.deltaTime;
                yield return null;
            }

            EndMove();
        }

        private IEnumerator PunchMove(Vector3 amount, float durationTime)
        {
            float time = 0f;
            while (time < durationTime)
            {
                float rate = time / durationTime;
                // One full sine cycle damped by 1 - rate: at a quarter of the time the offset is
                // amount × 0.75, at half it is back at rest, and at three quarters it is amount ×
                // -0.25 on the far side.
                transform.localPosition = _originLocalPosition + amount * Mathf.Sin(rate * Mathf.PI * 2f) * (1f - rate);
                time += Time.deltaTime;
                yield return null;
            }

            EndMove();
        }

        private void EndMove()
        {
            // The last frame's offset is not zero, so the object snaps back exactly.
            transform.localPosition = _originLocalPosition;
            _isMoving = false;
        }
    }
}
