/*
 * Slides a stage logo in and out at battle start. Initialize must run before the other two
 * methods: it caches the logo's start position, hides the logo, and shows it only when the current
 * stage has an IP type. SetAppear tweens the logo from its start position to the target.
 * SetDisappear tweens it back, then destroys this object through the DirectingEnd callback.
 */
using QUADABEX;

using System.Collections.Generic;

using UnityEngine;

namespace FENNODEX
{
	public class BattleStartWaitDirecting : MonoBehaviour
    {
        private enum Parts
        {
            kLogoSprite = 1,
        }

        private const float DURATION_TIME = 0.75f; // 0.75sec

        private UISprite _logoSprite;

        private bool _isInitialize = false;
        private Vector3 _logoSpriteOriginPosition = Vector3.zero;
        private Vector3 _logoTargetPosition = Vector3.zero;

        public void Initialize()
        {
            if(_isInitialize)
                return;
            
            Dictionary<int, GameObject> _parts = TREE.GetChildList<GameObject>(gameObject);

            _logoSprite = _parts[(int)Parts.kLogoSprite].GetComponent<UISprite>();
            _logoSpriteOriginPosition = _logoSprite.transform.localPosition;
            _logoSprite.gameObject.SetActive(false);
            // The target keeps the original y and places x at minus half the sprite width, so a
            // width of 400 gives x = -200.
            _logoTargetPosition = new Vector3(-(_logoSprite.width * 0.5f), _logoSpriteOriginPosition.y, 0f);

            TableStageData curStageData = StageManager.instance.curStageData;
            if(curStageData != null && curStageData.iPType != IPType.NONE)
            {
                _logoSprite.spriteName = FENNODEXUtil.GetIPTypeLogoSpriteName(curStageData.iPType);
                _logoSprite.gameObject.SetActive(true);
            }
            
            this._isInitialize = true;
        }

        public void SetAppear()
        {
            // Snapping back to the origin first means the slide-in always starts from the same
            // place, even if an earlier move was cut short.
            _logoSprite.transform.localPosition = _logoSpriteOriginPosition;
            iTween.Stop(gameObject);
            iTween.MoveTo(_logoSprite.gameObject, iTween.Hash("position", _logoTargetPosition, "islocal", true, "time", DURATION_TIME, "easetype", iTween.EaseType.easeInOutCubic));
		}

        public void SetDisappear()
        {
            iTween.Stop(gameObject);
			// iTween sends the oncomplete message to the oncompletetarget, which is this object.
			iTween.MoveTo(_logoSprite.gameObject, iTween.Hash("position", _logoSpriteOriginPosition, "islocal", true, "time", DURATION_TIME, "easetype", iTween.EaseType.easeInOutCubic, "oncomplete", "DirectingEnd", "oncompletetarget", gameObject));
		}

        /// <summary>
        /// iTween calls this by name, so renaming it breaks the cleanup at the end of the disappear
        /// tween.
        /// </summary>
        private void DirectingEnd()
        {
            Destroy(this.gameObject);
        }
    }
}
