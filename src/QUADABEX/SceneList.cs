namespace QUADABEX {
    /// <summary>
    /// None is -1 so that the real scenes start at 0. Count must stay last, equal to the number of
    /// scenes, when it is used for loops or array sizes.
    /// </summary>
    public enum SceneList {
        // 유효X
        None = -1,
        // 로고
        Logo = 0,
        // 로그인
        Login = 1,
        // 로비
        Lobby = 2,
        // 인게임
        MultiInGame = 3,
        // 로딩
        Loading = 4,
        // 스타트업
        StartUp = 5,
        // 훈련소인게임
        SingleInGame = 6,
        // 리플인게임
        ReplayInGame = 7,
        // 시놉시스
        Synopsis = 8,
        // 카운트
        Count = 9,
    }
}
