using UnityEngine;

namespace FENNODEX
{
    /// <summary>
    /// A piece of UI filled from lists: the texts go to its UILabels, the sprite names to its
    /// UISprites and the textures (by resource path) to its UITextures, each in the order the
    /// widgets lie under it. SetUI applies what was set; a widget given nothing keeps its look.
    /// </summary>
    public class UIMultiPurposeObject : MonoBehaviour
    {
        private UILabel[] _labelList = new UILabel[0];
        private UISprite[] _spriteList = new UISprite[0];
        private UITexture[] _textureList = new UITexture[0];

        private string[] _texts = null;
        private string[] _spriteNames = null;
        private string[] _texturePaths = null;

        public void Initialize()
        {
            _labelList = GetComponentsInChildren<UILabel>(true);
            _spriteList = GetComponentsInChildren<UISprite>(true);
            _textureList = GetComponentsInChildren<UITexture>(true);
        }

        public void ClearData()
        {
            _texts = null;
            _spriteNames = null;
            _texturePaths = null;
        }

        public void SetTexts(string[] texts)
        {
            _texts = texts;
        }

        public void SetSpriteNames(string[] spriteNames)
        {
            _spriteNames = spriteNames;
        }

        public void SetTexutrePaths(string[] texturePaths)
        {
            _texturePaths = texturePaths;
        }

        public void SetUI()
        {
            for (int i = 0; _texts != null && i < _texts.Length && i < _labelList.Length; i++)
            {
                _labelList[i].text = _texts[i];
            }

            for (int i = 0; _spriteNames != null && i < _spriteNames.Length && i < _spriteList.Length; i++)
            {
                _spriteList[i].spriteName = _spriteNames[i];
            }

            for (int i = 0; _texturePaths != null && i < _texturePaths.Length && i < _textureList.Length; i++)
            {
                _textureList[i].mainTexture = QUADABEX.ResourceLoader.LoadResource<Texture>(_texturePaths[i]);
            }
        }
    }
}
