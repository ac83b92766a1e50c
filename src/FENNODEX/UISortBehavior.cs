/*
 * Each LateUpdate renumbers every UIWidget under this object, inactive ones too, into a run of
 * depths just above _baseWidget, then lifts anotherWidget above that run when it sits at or below
 * its top.
 */
using UnityEngine;

namespace FENNODEX
{
    /// <summary>
    /// Keeps the widgets of its object drawn just above _baseWidget, and anotherWidget above
    /// them.
    /// </summary>
    public class UISortBehavior : MonoBehaviour
    {
        public UISprite _baseWidget = null;
        public UISprite anotherWidget = null;

        private void LateUpdate()
        {
            if (_baseWidget == null)
            {
                return;
            }

            int depth = _baseWidget.depth;
            UIWidget[] widgetList = GetComponentsInChildren<UIWidget>(true);
            for (int i = 0; i < widgetList.Length; i++)
            {
                // With a base depth of 10 and three widgets, they get 11, 12 and 13 in hierarchy
                // order.
                widgetList[i].depth = _baseWidget.depth + 1 + i;
                depth = widgetList[i].depth;
            }

            if (anotherWidget != null && anotherWidget.depth <= depth)
            {
                anotherWidget.depth = depth + 1;
            }
        }
    }
}
