using UnityEngine;

namespace FENNODEX
{
    /// <summary>
    /// The view of a range spell on the field: it faces its caster's way, plays when the spell
    /// strikes and goes back to the pool when the spell is removed.
    /// </summary>
    public class FennodexRangeSpellController : FennodexSummonControllerBase
    {
        private const string ANIMATOR_NAME = "Animator";

        public override void Init(InGameSummonDataBase data)
        {
            base.Init(data);

            _originDirection = data.originDirection;
            _curDirection = _originDirection;
            transform.localPosition = new Vector3(data.curResourcePositionX, transform.localPosition.y, transform.localPosition.z);

            data.attackDelegate = OnAttack;
            data.removeDelegate = OnRemove;
        }

        public void SetDirection(UnitDirection direction)
        {
            _curDirection = direction;
            Vector3 scale = transform.localScale;
            scale.x = Mathf.Abs(scale.x) * (direction == UnitDirection.left ? -1f : 1f);
            transform.localScale = scale;
        }

        private void OnAttack()
        {
            Transform animTrans = transform.Find(ANIMATOR_NAME);
            if (animTrans != null && animTrans.GetComponent<Animator>() != null)
            {
                animTrans.GetComponent<Animator>().Play("attack", -1, 0f);
            }
        }

        private void OnRemove()
        {
            RemoveObject();
            gameObject.SetActive(false);
        }
    }
}
