/*
 * Item kinds start at Item_None 0 and Item_Breaker 1; each later member is one higher.
 */
namespace db
{
    using System;

    [Flags]
    public enum ItemType
    {
        Item_None = 0,
        Item_Breaker = 1,
        Item_DivisionBall,
        Item_ShieldBall,
        Item_AddBall,
        Item_Ball_Reset,
        Item_Reset,

        /// <summary>
        /// GameCash takes 7, so Item_Max is 8.
        /// </summary>
        GameCash,

        Item_Max
    }
}
