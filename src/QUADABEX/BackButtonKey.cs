using UnityEngine;

namespace QUADABEX
{
    /// <summary>
    /// The device back key (Escape) runs the back button.
    /// </summary>
    public partial class BackButton
    {
        private void Update()
        {
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                RunBackButton();
            }
        }
    }
}
