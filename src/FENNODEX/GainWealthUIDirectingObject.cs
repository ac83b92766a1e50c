/*
 * Flying icon for a wealth gain. SetData sets the sprite, then uses iTween to pop the icon in,
 * spin it to a random angle, and fly it from a randomly offset start to an end point. The object
 * is deactivated when the flight ends.
 */
namespace FENNODEX {
    using System;
    using QUADABEX;
    using UnityEngine;

    public class GainWealthUIDirectingObject : MonoBehaviour {
        private UISprite _iconSprite;
        private bool _isInitialize;

        public GainWealthUIDirectingObject() {
        }

        private void Initialize() {
            if (_isInitialize) { return; }
            _iconSprite = GetComponent<UISprite>();
            _isInitialize = true;
        }



        public void SetData(string iconName, Vector3 startPosition, Vector3 endPosition, Vector3 randomAdditionalPosition, float durationTime, float delayTime ) {
            Initialize();

            _iconSprite.spriteName = iconName;

            transform.localScale = Vector3.zero;

            var partsChangeScaletime = durationTime * 0.1f;

            //　大きくなっていってすぐ0になるデモ
            iTween.ScaleTo(gameObject, iTween.Hash( "scale", Vector3.one, "islocal", true, "time", partsChangeScaletime, "delay", delayTime, "easetype", iTween.EaseType.easeInOutCubic));
            iTween.ScaleTo(gameObject, iTween.Hash("scale", Vector3.zero, "islocal", true, "time", partsChangeScaletime, "delay", durationTime - partsChangeScaletime + delayTime, "easetype", iTween.EaseType.easeInOutCubic));

            // The spin takes a fifth of the duration and the flight waits for it. With duration 1
            // and delay 0, the icon spins over 0–0.2, flies over 0.2–1.2, and shrinks to zero over
            // 0.9–1.0, before it arrives. The spin angle is a whole number from -360 up to 359,
            // since integer Random.Range excludes its maximum.
            var rotateTime = durationTime * 0.2f;
            // 好きなようにブレさせる。
            iTween.RotateTo(gameObject, iTween.Hash("z", UnityEngine.Random.Range(-360,360), "islocal", true, "time", rotateTime ,"delay", delayTime , "easetype", iTween.EaseType.easeOutQuad));

            transform.position = startPosition;
            transform.localPosition += randomAdditionalPosition;

            // The end point is a world position, while the random offset was applied in local
            // space.
            iTween.MoveTo(gameObject, iTween.Hash("position", endPosition, "islocal", false, "time", durationTime, "delay", rotateTime + delayTime, "easetype", iTween.EaseType.easeInOutCubic, "oncomplete", "DirectionEnd"));
        }

        private void DirectionEnd() {
            gameObject.SetActive(false);
        }
    }
}
