namespace QUADABEX {
    /// <summary>
    /// Zero is unset. Ads are a separate kind from bubble images.
    /// </summary>
    public enum SpeechBubbleImgType {
        NONE = 0,
        // 말풍선 이미지 
        SpeechBubbleImg = 1,
        // 말풍선 이미지 아님 
        NotSpeechBubbleImg = 2,
        // 광고
        Advertisement = 3,
    }
}
