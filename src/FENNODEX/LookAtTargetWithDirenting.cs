using UnityEngine;

namespace FENNODEX
{
    /// <summary>
    /// On the main camera of a battle map: the field root starts its opening camera move once the
    /// battle plays, then tweens the camera back to the map's own pose.
    /// </summary>
    public class LookAtTargetWithDirenting : MonoBehaviour
    {
        private bool _isDirecting;

        public void StartCameraDirecting()
        {
            _isDirecting = true;
        }
    }
}
