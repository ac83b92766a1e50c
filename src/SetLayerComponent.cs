/*
 * Moves this object and every descendant, including inactive ones, onto one named layer. Awake
 * applies the serialized layer name, and only the first successful call takes effect.
 */
using UnityEngine;

/// <summary>
/// 하위 오브젝트의 layer를 한번에 변경하기 위해 만듦
/// </summary>
public class SetLayerComponent : MonoBehaviour
{
    /// <summary>
    /// Set after the first successful change; all later calls, including Awake, return without
    /// doing anything.
    /// </summary>
    private bool _isSetLayer = false;
    [SerializeField] private string _layerName = string.Empty;

    private void Awake()
    {
        if(this._isSetLayer == true)
        {
            return;
        }

        this.SetLayer(this._layerName);
    }

    /// <summary>
    /// 가지고 있는 자식 오브젝트의 모든 layer를 변경한다.
    /// </summary>
    public void SetLayer(string layerName)
    {
        if(this._isSetLayer == true)
        {
            return;
        }

        if(string.IsNullOrEmpty(layerName))
        {
            Debug.LogWarning("[SetLayerComponent] SetLayer, layerName is null or empty.");
            return;
        }

        int changeLayer = LayerMask.NameToLayer(layerName);

        // The true argument includes inactive descendants, and this object's own Transform is also
        // in the result.
        Transform[] childObjectTransformArray = this.gameObject.GetComponentsInChildren<Transform>(true);

        for(int i = 0; i < childObjectTransformArray.Length; i++)
        {
            childObjectTransformArray[i].gameObject.layer = changeLayer;
        }

        this._isSetLayer = true;
    }
}
