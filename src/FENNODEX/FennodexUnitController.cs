/*
 * Drives a unit model's Animator by UnitState and turns the model to face left or right. Each
 * public method looks the Animator up lazily, once. Its Y rotation at that moment is kept as the
 * right-facing pose that SetDirection works from.
 */
using System.Collections.Generic;
using UnityEngine;

namespace FENNODEX
{
    /// <summary>
    /// A unit model shown outside the field (lobby, card popups, effect packs): plays the animation
    /// of a state on its "Animator" child and faces left or right.
    /// </summary>
    public class FennodexUnitController : MonoBehaviour
    {
        private const string ANIMATOR_NAME = "Animator";

        /// <summary>
        /// States not in this table are ignored by OnAnimation.
        /// </summary>
        private static readonly Dictionary<UnitState, string> _aniList = new Dictionary<UnitState, string>()
        {
            { UnitState.PreIdle, "preidle" },
            { UnitState.Idle, "idle" },
            { UnitState.PreSummoning, "presummoning" },
            { UnitState.Summoning, "summoning" },
            { UnitState.Attack, "attack" },
            { UnitState.SpecialIdle, "idleSp" },
            { UnitState.SpecialAttack, "attackSp" },
            { UnitState.SpecialMove, "moveSp" },
            { UnitState.Move, "move" },
            { UnitState.Dead, "die" },
        };

        private Animator _animator;
        private float _animatorOriginRotationY;

        private Animator GetAnimator()
        {
            if (_animator == null)
            {
                // Prefers the child named Animator; if there is none, takes the first Animator
                // found on this object or its children.
                Transform animTrans = transform.Find(ANIMATOR_NAME);
                _animator = animTrans != null ? animTrans.GetComponent<Animator>() : GetComponentInChildren<Animator>();
                if (_animator != null)
                {
                    // Recorded at lookup, so the facing the model had before any turn becomes the
                    // reference for SetDirection.
                    _animatorOriginRotationY = _animator.transform.localEulerAngles.y;
                }
            }

            return _animator;
        }

        public void OnAnimation(UnitState state)
        {
            string aniName;
            if (GetAnimator() == null || _aniList.TryGetValue(state, out aniName) == false)
            {
                return;
            }

            // Layer -1 and normalized time 0 restart the state from its beginning even if it is
            // already playing.
            _animator.Play(aniName, -1, 0f);
        }

        public float GetCurrentAnimationPlayTime()
        {
            if (GetAnimator() == null)
            {
                return 0f;
            }

            // Gives the length in seconds of the current state on layer 0, not the time played so
            // far.
            return _animator.GetCurrentAnimatorStateInfo(0).length;
        }

        /// <summary>
        /// Right keeps the model's own facing; Left turns it round.
        /// </summary>
        public void SetDirection(UnitDirection direction)
        {
            if (GetAnimator() == null)
            {
                return;
            }

            // Left mirrors the recorded angle across 180: 0 gives 180, 180 gives 0, 30 gives 150.
            // Only Y is set, so any X or Z rotation is cleared.
            float rotationY = direction == UnitDirection.left ? Mathf.Abs(_animatorOriginRotationY - 180) : _animatorOriginRotationY;
            _animator.transform.localEulerAngles = Vector3.up * rotationY;
        }
    }
}
