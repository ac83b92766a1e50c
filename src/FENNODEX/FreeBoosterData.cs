namespace FENNODEX
{
    /// <summary>
    /// A free, huge free or tile pack the user is given: its number and the unix time from which
    /// it can be opened.
    /// </summary>
    public class FreeBoosterData
    {
        private ulong _boosterNo = 0;
        public ulong boosterNo { get { return _boosterNo; } }

        private string _activateTime = string.Empty;
        public string activateTime { get { return _activateTime; } }

        public FreeBoosterData(ulong boosterNo_, string activateTime_)
        {
            _boosterNo = boosterNo_;
            _activateTime = activateTime_;
        }

        public static FreeBoosterData ConvertToData(HTTPResponse res)
        {
            if (null == res)
            {
                return null;
            }

            return new FreeBoosterData(res.DecodeUInt64("no"), res.DecodeStr("activateTime"));
        }
    }
}
