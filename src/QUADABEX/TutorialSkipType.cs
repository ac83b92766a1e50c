namespace QUADABEX {
    /// <summary>
    /// Sections follow one another in order. EndPoint is kept far from them so it is never taken
    /// for a section.
    /// </summary>
    public enum TutorialSkipType {
        NONE = 0,
        ProgressToBeginning = 1,
        SkipBattleTutorial = 2,
        Section1 = 3,
        Section1_1 = 4,
        Section2 = 5,
        Section3 = 6,
        Section4 = 7,
        Section5 = 8,
        Section6 = 9,
        Section7 = 10,
        Section8 = 11,
        Section9 = 12,
        Section10 = 13,
        Section11 = 14,
        Section12 = 15,
        Section13 = 16,
        Section14 = 17,
        Section15 = 18,
        Section16 = 19,
        Section17 = 20,
        Section18 = 21,
        Section19 = 22,
        Section20 = 23,
        Section21 = 24,
        Section22 = 25,
        Section23 = 26,
        Section24 = 27,
        Section25 = 28,
        Section26 = 29,
        Section27 = 30,
        /// <summary>
        /// Sections must be added above EndPoint and below 1000 so that EndPoint stays the largest
        /// value.
        /// </summary>
        Section28 = 31,//계급장체크
        EndPoint = 1000,
        // 시작할 때 서버로 Point를 요청할 때 1000을 보낸다. 위 밑의 Section과 혼동을 피하기 위해 1000을 마지막으로 정한다. (기본이 0이므로)
    }
}
