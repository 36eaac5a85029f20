/*
 * Holds static tuning values for rewards, skins and level difficulty, plus two functions that turn
 * a level number into a probability.
 */
using UnityEngine;
using SolrotixUtils;

public class GameConfig
{
    /// <summary>
    /// chest can get skin prob
    /// </summary>
    public static float ChestGetSkinProb = 0.5f;


    //easy level ,no save
    public static int GameEasyLevel = 5;
    public static int DangerBlockLevel = 10;
    public static float DangerBlockProbability = 0.5f;
    public static float LevelCodProbability = 1f;

    public static int[] SkinPrices = { 1000, 2000, 3000, 5000 };
    public static int[] GiftGoldRange = { 300, 600 };
    public static int[] RewardGoldRange = { 50, 150 };
    public static int[] RewardSkins = {
        24, 25, 26, 27, 28, 29,
        30, 31, 32, 33, 34,
        35, 36, 37, 38, 39,
        40, 41, 42, 43, 44,
        45, 46, 47
    };

    public static int SKIN_MAX = 48;



    public static float GetLevelCodProbability(int level)
    {
        var rate = LevelCodProbability;
        // The rate grows 1% per level from 0.7. Level 3 gives 0.73; level 10 gives 0.8 plus the
        // 0.1 bonus for multiples of 5, which is 0.9. The 0.9 cap is reached by every level from
        // 20 on.
        rate *= (0.7f + level * 0.01f);
        //reward rate
        if (level % 5 == 0)
        {
            rate += 0.1f;
        }
        if (rate >= 0.9f)
        {
            rate = 0.9f;
        }
        return rate;
    }
    public static bool CheckLevelNoDanger(int level, float prob)
    {
        // This early check reads the saved GameData level, not the level argument; up to level 10
        // it always reports no danger.
        if (GameData.Instance.levels <= DangerBlockLevel)
        {
            return true;
        }
        var rate = DangerBlockProbability;
        if (level >= 50)
        {
            rate *= 1.6f;
        }
        else if (level >= 40)
        {
            rate *= 1.4f;
        }
        else if (level >= 30)
        {
            rate *= 1.25f;
        }
        else if (level >= 15)
        {
            rate *= 1.1f;
        }
        //reward rate
        if (level % 5 == 0)
        {
            rate *= 1.1f;
        }
        if (rate >= 0.7f)
        {
            rate = 0.7f;
        }
        // prob is compared with the capped rate. Level 40 gives 0.5 × 1.4 × 1.1 = 0.77, capped to
        // 0.7, so a prob of 0.65 returns false.
        if (prob >= rate)
        {
            return true;
        }
        return false;
    }

}
