/*
 * Shows a pack's body image and, optionally, a matching head image loaded from a resource path.
 * Awake runs Initialize, which deactivates the object when neither texture is linked. After that,
 * either SetPackImagePath overload stores the path and goes through SetData into SetUI, which
 * loads the textures. SetData and SetUI are virtual, so subclasses can add work to each refresh.
 */
using UnityEngine;
using QUADABEX;
using Debug = QUADABEX.Debug;

namespace FENNODEX
{
    /// <summary>
    /// Whether SetUI may run depends on _isInitialize, so Initialize must succeed before any path
    /// is set.
    /// </summary>
    public class PackUIComponent : MonoBehaviour
    {
        protected bool            isInitialize           { get { return this._isInitialize; } }
        /// <summary>
        /// Appended to the body path to form the head image path, for example "Pack/booster"
        /// becomes "Pack/booster_head".
        /// </summary>
        private   const string    PACK_HEAD_IMAGE_POSTFIX = "_head";

        [SerializeField] private  UITexture           _packBodyTexture;
        [SerializeField] private  UITexture           _packHeadTexture;
        /// <summary>
        /// Holds the body image path; SetUI reads it again on each refresh.
        /// </summary>
        private                   string              _packImagePath      = string.Empty;
        /// <summary>
        /// Stored by SetData so that SetUI, including an override's call to it, knows whether to
        /// load and show the head texture.
        /// </summary>
        private                   bool                _isSetHeadTexture   = false;
        private                   bool                _isInitialize       = false;

        private void Awake()
        {
            this.Initialize();
        }

        /// <summary>
        /// Runs only once. It fails only when both textures are unlinked, so one linked texture is
        /// enough to pass.
        /// </summary>
        public virtual void Initialize()
        {
            if(this._isInitialize == true) return;

            if(null == this._packBodyTexture &&
               null == this._packHeadTexture)
            {
                Debug.LogError("[PackUIComponent] Initialize, _packBodyTexture and _packHeadTexture is null. Need to link object.", gameObject);
                gameObject.SetActive(false);
                return;
            }

            this._isInitialize = true;
        }

        /// <summary>
        /// Looks up a shop item row and joins its imageRoute and imageName into one path. If the
        /// row is missing, nothing changes and no refresh happens.
        /// </summary>
        public void SetPackImagePath(int packShopItemTableNo, bool isSetHeadTexture = true)
        {
            TableShopItemData shopItemTableData = TableShopItem.GetData(packShopItemTableNo);

            if(null != shopItemTableData)
            {
                SetPackImagePath(shopItemTableData.imageRoute + shopItemTableData.imageName, isSetHeadTexture);
            }
        }

        public void SetPackImagePath(string packImageName, bool isSetHeadTexture = true)
        {
            this._packImagePath = packImageName;

            this.SetData(isSetHeadTexture);
        }

        protected virtual void SetData(bool isSetHeadTexture)
        {
            this._isSetHeadTexture = isSetHeadTexture;
            this.SetUI();
        }

        /// <summary>
        /// Loads the body texture from the stored path. If the head flag is set, it loads the head
        /// texture from the same path plus "_head". The head object is then shown or hidden to
        /// match the flag, so passing false hides any head texture left from an earlier call.
        /// </summary>
        protected virtual void SetUI()
        {
            if(false == this._isInitialize) 
            {
                Debug.LogError("[PackUIComponent] SetUI, Need to initialize!");
                return;
            }
            this._packBodyTexture.mainTexture = ResourceLoader.LoadResource<Texture>(this._packImagePath, true);
            
            if(true == this._isSetHeadTexture) 
            {
                this._packHeadTexture.mainTexture = ResourceLoader.LoadResource<Texture>(this._packImagePath + PACK_HEAD_IMAGE_POSTFIX, true);
            }
            this._packHeadTexture.gameObject.SetActive(this._isSetHeadTexture);
        }

        /// <summary>
        /// Toggles only the two texture objects, not this component's own GameObject.
        /// </summary>
        public void SetActive(bool isActive)
        {
            this._packBodyTexture.gameObject.SetActive(isActive);
            this._packHeadTexture.gameObject.SetActive(isActive);
        }
    }
}
