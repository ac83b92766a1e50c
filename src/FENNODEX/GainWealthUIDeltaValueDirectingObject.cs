/*
 * Floating "+amount" label for a wealth gain. SetData fills a UILabel, then uses iTween to pop the
 * label in, drift it upward and shrink it out, and deactivates the object when the move finishes.
 * The label component is found lazily on the first SetData.
 */
namespace FENNODEX{
using QUADABEX;
using UnityEngine;

   public class GainWealthUIDeltaValueDirectingObject : MonoBehaviour {
        private UILabel _label;
        private bool _isInitialize;

        public GainWealthUIDeltaValueDirectingObject() {
        }

        private void Initialize() {
            if (_isInitialize) { return; }
            _label = GetComponent<UILabel>();
            _isInitialize = true;
        }

        public void SetData(ulong deltaValue, Vector3 startPosition, float moveUpPower, float durationTime, float delayTime) {
            Initialize();

            // ラベルのテキスト指定
            _label.text = "+" + Util.GetPriceStringFromValue(deltaValue);

            // 初期スケール指定
            transform.localScale = Vector3.zero;

            // Grow and shrink each take a tenth of the duration. With duration 1 and delay 0.5,
            // the label grows over 0.5–0.6 and shrinks over 1.4–1.5, ending as the move ends.
            var partsChangeScaletime = durationTime * 0.1f;

            // 大きくなっていってすぐ0になるデモ
            iTween.ScaleTo(gameObject, iTween.Hash(
                "scale", Vector3.one, 
                "islocal", true, 
                "time", partsChangeScaletime, 
                "delay", delayTime, 
                "easetype", iTween.EaseType.easeInOutCubic));
            iTween.ScaleTo(gameObject, iTween.Hash(
                "scale", Vector3.zero, 
                "islocal", true, 
                "time", partsChangeScaletime, 
                "delay", durationTime - partsChangeScaletime + delayTime, 
                "easetype", iTween.EaseType.easeInOutCubic));

            // スタート位置指定
            transform.position = startPosition;

            // The label is placed at the world start point, then raised 50 local units; the rise
            // of moveUpPower is measured from that raised point.
            transform.localPosition += Vector3.up * 50;

            var deltaPosition = this.transform.localPosition + Vector3.up * moveUpPower;

            iTween.MoveTo(gameObject, iTween.Hash(
                "position", deltaPosition, 
                "islocal", true, 
                "time", durationTime, 
                "delay", delayTime, 
                "easetype", iTween.EaseType.easeInOutCubic, 
                "oncomplete", "DirectionEnd"));
        }

        /// <summary>
        /// iTween's oncomplete calls this method by name, so renaming it breaks the hookup. The
        /// object is deactivated, not destroyed.
        /// </summary>
        private void DirectionEnd() {
            gameObject.SetActive(false);
        }
    }
}
