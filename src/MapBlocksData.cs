/*
 * Maps a block size and a material to a block prefab. GetFromCommand draws one entry from each of
 * the command's size and material lists through MyRandom, or draws any enum value when a list is
 * null or empty. It then picks the Metrial set for that size and the prefab for that material.
 * Special and danger prefab arrays are also held here for inspector setup.
 */
using UnityEngine;
using SolrotixUtils;
using System;

[CreateAssetMenu(fileName = "MapBlocksData", menuName = "WheelRush/MapBlocksData", order = 0)]
public class MapBlocksData : ScriptableObject
{
    [Header("配置砖块的基础尺寸模块")]

    public Metrial blockSize3x3;
    public Metrial blockSize3x5;
    public Metrial blockSize5x5;
    public Metrial blockSize12x5;

    [Header("特殊占位模组")]
    public GameObject[] block3x3x3;

    [Header("危险模组,碰到危险方块会游戏结束")]
    public GameObject[] dangerUnit1;

    public GameObject[] dangerUnit2;


    public enum MetrialType
    {
        stone = 0,
        glass = 1,
        danger = 2,
    };

    /// <summary>
    /// If the chosen set has no prefab in that material's slot, the slot's value is returned as it
    /// is. It does not fall back to another material.
    /// </summary>
    public GameObject GetFromCommand(MapGeneratorOld.ExtraCommand command)
    {
        MetrialType type = MetrialType.stone;
        SizeType sizeType = SizeType.size_3x5;

        if (command.blockSizes == null || command.blockSizes.Count == 0)
        {
            sizeType = GetRandomSizeType();
        }
        else
        {
            sizeType = MyRandom.Instance.GetListRandom(command.blockSizes);
        }

        if (command.blockTypes == null || command.blockTypes.Count == 0)
        {
            type = GetRandomMetrialType();
        }
        else
        {
            type = MyRandom.Instance.GetListRandom(command.blockTypes);
        }

        Metrial metrial = GetBlockArrayFromSize(sizeType);
        return GetBlockFromMetrial(metrial, type);
    }

    private GameObject GetBlockFromMetrial(Metrial metrial, MetrialType type)
    {
        switch (type)
        {
            case MetrialType.glass:
                return metrial.glass;
            case MetrialType.danger:
                return metrial.danger;
            case MetrialType.stone:
                return metrial.stone;
            default:
                // Any unlisted material value falls back to stone.
                return metrial.stone;
        }
    }

    [Serializable]
    public struct Metrial
    {
        public GameObject stone;
        public GameObject glass;
        public GameObject danger;
    }

    public enum SizeType
    {
        size_3x3,
        size_3x5,
        size_5x5,
        size_12x5,
        size_special
    };

    private Metrial GetBlockArrayFromSize(SizeType type)
    {
        switch (type)
        {
            case SizeType.size_3x3:
                return blockSize3x3;
            case SizeType.size_3x5:
                return blockSize3x5;
            case SizeType.size_5x5:
                return blockSize5x5;
            case SizeType.size_12x5:
                return blockSize12x5;
            // size_special and any other unmapped value fall back to the 3x5 set.
            default:
                return blockSize3x5;
        }
    }

    private SizeType GetRandomSizeType()
    {
        return (SizeType)MyRandom.Instance.RandomRange((int)SizeType.size_3x3, (int)SizeType.size_special + 1);
    }

    private MetrialType GetRandomMetrialType()
    {
        return (MetrialType)MyRandom.Instance.RandomRange((int)MetrialType.stone, (int)MetrialType.danger + 1);
    }

    /// <summary>
    /// Weighted pick from one roll: above 0.8 gives the 12x5 stone, above 0.6 the 5x5 stone, and
    /// above 0.4 the first 3x3x3 block, which therefore must exist; anything else gives the 3x5
    /// glass. For example, a roll of 0.7 returns the 5x5 stone.
    /// </summary>
    private GameObject GetRandom()
    {
        float rand = MyRandom.Instance.RandomRange(0f, 1f);
        if (rand > 0.8)
        {
            return blockSize12x5.stone;
        }
        else if (rand > 0.6)
        {
            return blockSize5x5.stone;
        }
        else if (rand > 0.4)
        {
            return block3x3x3[0];
        }
        else
        {
            return blockSize3x5.glass;
        }
    }

    private GameObject GetBlockStone()
    {
        return blockSize3x5.stone;
    }
}
