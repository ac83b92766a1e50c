namespace QUADABEX {
    /// <summary>
    /// Zero is unset. The value picks the lobby state in which a speech bubble is shown.
    /// </summary>
    public enum SpeechBubbleImgOnType {
        NONE = 0,
        // 일반대전 대기중
        NormalBattleWait = 1,
        // 약탈전 대기중
        PlunderBattleWait = 2,
        // 평상시 대기중
        Wait = 3,
        // 이벤트 고정 출력
        Special = 4,
        // 로비 광고
        LoobbyAdvertisement = 5,
    }
}
