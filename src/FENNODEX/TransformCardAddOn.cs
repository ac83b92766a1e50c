/*
 * Shows one icon per entry of an array. On the first SetData the sprites under the grid are cached
 * and hidden; then the first N are shown and the grid is laid out again.
 */
using System.Collections.Generic;
using UnityEngine;

namespace FENNODEX
{
    public class TransformCardAddOn : MonoBehaviour
    {
        private enum Parts
        {
            TransTypeParent = 1,
        }

        private UIGrid _grid = null;
        /// <summary>
        /// Filled from TREE.GetChildList on the grid; SetData expects the keys to start at 1.
        /// </summary>
        private Dictionary<int, UISprite> _transformAbleList = null;

        private bool _isInitialize = false;

        private void Initialize()
        {
            var childList = TREE.GetChildList<GameObject>(gameObject);
            _isInitialize = true;

            _grid = childList[(int)Parts.TransTypeParent].GetComponent<UIGrid>();
            _transformAbleList = TREE.GetChildList<UISprite>(_grid.gameObject);

            var checker = _transformAbleList.GetEnumerator();
            while (checker.MoveNext())
            {
                var profile = checker.Current.Value;
                profile.gameObject.SetActive(false);
            }
        }

        // 強化状態の表示
        public void SetData(int[] unitTableNoArray)
        {
            if (!_isInitialize)
            {
                Initialize();
            }

            // ここでオブジェクト表示
            for (int i = 0; i < unitTableNoArray.Length; ++i)
            {
                // Entry i shows sprite key i + 1, so an array of three shows keys 1–3. Only the
                // array's length matters, and sprites shown by an earlier call stay shown.
                _transformAbleList[i + 1].gameObject.SetActive(true);
            }

            // パネルサイズが反映されないなので再設定
            _grid.Reposition();
        }
    }
}
