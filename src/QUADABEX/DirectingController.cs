/*
 * Sets how a unit or effect object's renderers look: draw order from screen height, layer, an
 * added colour with a red blink, alpha fades and a camera punch. Draw order and added colour go
 * out through the two partial methods, while layer and alpha are written straight onto every child
 * renderer. The added colour is stored so a blink can lerp away from it and put it back when
 * stopped, and the alpha is stored so a fade out starts where the current alpha stands. Blink and
 * fade each run as one coroutine that a new call stops first.
 */
using System.Collections;
using UnityEngine;

namespace QUADABEX
{
    /// <summary>
    /// The look of a unit or effect object's renderers: draw order by height on screen, layer,
    /// an added colour (with a red blink), fades of the alpha and a camera punch.
    /// The renderer calls the engine draws with sit in DirectingControllerRender.cs.
    /// </summary>
    public partial class DirectingController : MonoBehaviour
    {
        private const float BLINK_TIME = 0.2f;

        /// <summary>
        /// Converts world height into sorting steps; with 100, a height gap of 0.01 is one step of
        /// draw order.
        /// </summary>
        private float _sortingPositionMultipleValue = 100f;
        private Color _addColor = Color.black;
        private float _alpha = 1f;

        private Renderer[] GetRendererList()
        {
            // Passing true includes inactive children, so hidden renderers get the layer and alpha
            // too and look right once shown.
            return GetComponentsInChildren<Renderer>(true);
        }

        /// <summary>
        /// The language drops calls to a partial method that has no implementing declaration, so
        /// these calls do nothing unless one exists.
        /// </summary>
        partial void ApplySortingOrder(int sortingOrder);

        partial void ApplyAddColor(Color addColor);

        #region Sorting And Layer
        public void SetSortingPositionMultipleValue(float multipleValue)
        {
            _sortingPositionMultipleValue = multipleValue;
            AdjustRenderSorting();
        }

        /// <summary>
        /// An object lower on the screen draws over one higher up.
        /// </summary>
        public void AdjustRenderSorting()
        {
            // Negated so lower objects get higher orders: y 2.5 gives -250 and y -1 gives 100. The
            // int cast truncates toward zero, so y 0.005 gives 0.
            ApplySortingOrder(-(int)(transform.position.y * _sortingPositionMultipleValue));
        }

        public void SetLayerAllRenderer(int layer)
        {
            Renderer[] rendererList = GetRendererList();
            for (int i = 0; i < rendererList.Length; i++)
            {
                rendererList[i].gameObject.layer = layer;
            }
        }
        #endregion

        #region Color
        public void SetAddColor(Color addColor)
        {
            _addColor = addColor;
            ApplyAddColor(addColor);
        }

        public void SetColorBlink(bool isOn, BlinkColorType blinkColorType)
        {
            StopCoroutine("ColorBlink");
            if (isOn && blinkColorType == BlinkColorType.Red)
            {
                StartCoroutine("ColorBlink", Color.red);
                return;
            }

            // After the blink stops, this puts back the stored added colour, since the blink
            // leaves some mix of it and red applied.
            ApplyAddColor(_addColor);
        }

        private IEnumerator ColorBlink(Color blinkColor)
        {
            float time = 0f;
            while (true)
            {
                time += Time.deltaTime;
                // PingPong runs 0 to 1 and back over 0.2 s each way: at 0.1 s it is half red, at
                // 0.2 s full red, and at 0.4 s it is back to the stored colour.
                ApplyAddColor(Color.Lerp(_addColor, blinkColor, Mathf.PingPong(time / BLINK_TIME, 1f)));
                yield return null;
            }
        }
        #endregion

        #region Fade
        public void StartFadeIn(float startAlpha, float fadeTime, float endAlpha)
        {
            StopCoroutine("Fade");
            StartCoroutine(Fade(startAlpha, endAlpha, fadeTime));
        }

        public void StartFadeOut(float fadeTime)
        {
            StopCoroutine("Fade");
            // Starts from the stored alpha, so a fade out begun midway through a fade in carries
            // on from the alpha shown.
            StartCoroutine(Fade(_alpha, 0f, fadeTime));
        }

        private IEnumerator Fade(float startAlpha, float endAlpha, float fadeTime)
        {
            float time = 0f;
            // With fadeTime zero or less the loop is skipped and the alpha jumps straight to
            // endAlpha.
            while (time < fadeTime)
            {
                SetAlpha(Mathf.Lerp(startAlpha, endAlpha, time / fadeTime));
                time += Time.deltaTime;
                yield return null;
            }

            // The last lerp inside the loop stays below t = 1, so this sets the exact end value.
            SetAlpha(endAlpha);
        }

        private void SetAlpha(float alpha)
        {
            _alpha = alpha;
            Renderer[] rendererList = GetRendererList();
            for (int i = 0; i < rendererList.Length; i++)
            {
                // Renderer.material hands each renderer its own material instance, so the alpha
                // change touches only this object's renderers.
                Color color = rendererList[i].material.color;
                color.a = alpha;
                rendererList[i].material.color = color;
            }
        }
        #endregion

        /// <summary>
        /// Punches the scene's CameraShaker.
        /// </summary>
        public void PunchCamera(Vector3 amount, float time)
        {
            // Found again on every call; with no CameraShaker in the scene the punch is skipped.
            CameraShaker cameraShaker = FindObjectOfType<CameraShaker>();
            if (cameraShaker != null)
            {
                cameraShaker.Punch(amount, time);
            }
        }
    }
}
