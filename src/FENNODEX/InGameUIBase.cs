/*
 * Base for battle UI behaviours. Initialize runs the subclass's OnInitialize only on the first
 * call, then sets _isInitialize so that later calls do nothing.
 */
using UnityEngine;

namespace FENNODEX
{
    /// <summary>
    /// 배틀 UI 기반 클래스
    /// </summary>
    public abstract class InGameUIBase : MonoBehaviour
    {
        protected const int START_DIRECTION_TWEENER_GROUP_NO = 104;
        protected const float START_DIRECTION_TWEENER_SKIP_TIME = 2.0f;
        protected bool _isInitialize;

        protected bool isInitialize
        {
            get { return _isInitialize; }
        }

        protected abstract void OnInitialize();

        public void Initialize()
        {
            if (_isInitialize == false)
            {
                OnInitialize();
                _isInitialize = true;
            }
        }
    }
}
