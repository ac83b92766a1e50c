/*
 * Gives a sorting order or a shader's added colour, the "_AddColor" property, to each renderer
 * that GetRendererList returns, with one setting for them all.
 */
using UnityEngine;

namespace QUADABEX
{
    /// <summary>
    /// The renderer calls of DirectingController: the sorting order and the shader's added
    /// colour (ADD_COLOR_PROPERTY).
    /// </summary>
    public partial class DirectingController
    {
        private const string ADD_COLOR_PROPERTY = "_AddColor";

        partial void ApplySortingOrder(int sortingOrder)
        {
            Renderer[] rendererList = GetRendererList();
            for (int i = 0; i < rendererList.Length; i++)
            {
                rendererList[i].sortingOrder = sortingOrder;
            }
        }

        partial void ApplyAddColor(Color addColor)
        {
            Renderer[] rendererList = GetRendererList();
            for (int i = 0; i < rendererList.Length; i++)
            {
                // Renderer.material makes this renderer its own material copy, so the colour
                // changes only here and not on other renderers sharing that material.
                rendererList[i].material.SetColor(ADD_COLOR_PROPERTY, addColor);
            }
        }
    }
}
