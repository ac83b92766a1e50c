using QUADABEX;

namespace FENNODEX
{
    /// <summary>
    /// Message boxes for failures in the battle on the device.
    /// </summary>
    public static class GlobalMobileMessagePopup
    {
        /// <summary>
        /// Tells the player the battle lost its connection; the one button runs restartAction.
        /// </summary>
        public static void OpenInGameExceptionPopup(System.Action restartAction)
        {
            GSingleton<GlobalMessagePopup>.instance.OpenPopup(GlobalMessagePopup.PopupType.Yes
                                                              , TableUIString.GetUIString((int)UIString.EtcMessageID.WARNING)
                                                              , TableUIString.GetUIString((int)UIString.EtcMessageID.B16_NOT_NETWORK)
                                                              , TableUIString.GetUIString((int)UIString.ShopMessageID.B04_20)
                                                              , restartAction);
        }
    }
}
