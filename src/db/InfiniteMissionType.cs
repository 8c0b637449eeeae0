using System;

namespace db {
    [Flags]
    public enum InfiniteMissionType {
        InfiniteMission_None = 0,

        /// <summary>
        /// Later members count up by one from here, so Wave_SingleRound is 10; inserting a member
        /// shifts every later value.
        /// </summary>
        Point_Accumulate = 1, // 누적 점수
        Point_SingleRound, // 일회 점수

        Brick_Accumulate, // 누적 파괴한 브릭수
        Brick_SingleRound, // 일회 파괴한 브릭수

        Invader_Accumulate, // 누적 파괴한 침략자수
        Invader_SingleRound, // 일회 파괴한 침략자수

        SpaceShip_Accumulate, // 누적 파괴한 우주선수
        SpaceShip_SingleRound, // 일회 파괴한 우주선수

        Wave_Accumulate, // 누적 침략자 공습 단계
        Wave_SingleRound // 일회 침략자 공습 단계
    }
}
