/*
 * Lists map unit prefabs by category, with one default unit prefab. GetFromCommand takes a
 * category from the command's mapTypes list, or a random one when the list is null or empty, and
 * asks MyRandom for an element of that category's array. If nothing comes back, it uses the
 * default unit and logs a warning. StringConvertToEnum turns a category name into a UnitType.
 */
using UnityEngine;
using SolrotixUtils;
using System;

[CreateAssetMenu(fileName = "MapUnitData", menuName = "WheelRush/MapUnitData", order = 0)]

public class MapUnitData : ScriptableObject
{
    public GameObject unit;

    [Header("[跳台]")]
    public GameObject[] jump;

    [Header("[桥梁]")]
    public GameObject[] bridge;

    [Header("[坡道]")]
    public GameObject[] ramp;

    [Header("[移动地形]")]
    public GameObject[] move;

    [Header("[球面]")]
    public GameObject[] ball;

    [Header("[封闭房间]")]
    public GameObject[] room;

    [Header("[空洞]")]
    public GameObject[] hole;

    [Header("[狭窄]")]
    public GameObject[] narrow;

    [Header("[地图尺寸]")]
    public int unitSize = 1;

    public enum UnitType
    {
        unit = 0,
        jump = 1,
        bridge = 2,
        ramp = 3,
        move = 4,
        ball = 5,
        room = 6,
        hole = 7,
        narrow = 8,
    };

    /// <summary>
    /// Enum.Parse here is case-sensitive and also accepts numeric strings. An unknown or null name
    /// logs the exception message and yields unit.
    /// </summary>
    public UnitType StringConvertToEnum(string str)
    {
        UnitType res = UnitType.unit;

        try
        {
            res = (UnitType)Enum.Parse(typeof(UnitType), str);
        }
        catch (Exception e)
        {
            Debug.LogError(e.Message);
            return res;
        }

        return res;
    }

    public GameObject GetFromCommand(MapGeneratorOld.ExtraCommand command)
    {
        UnitType type = UnitType.unit;

        if (command.mapTypes == null || command.mapTypes.Count == 0)
        {
            type = GetRandomType();
        }
        else
        {
            type = MyRandom.Instance.GetListRandom(command.mapTypes);
        }

        GameObject[] map = GetMapArray(type);
        GameObject tmp = MyRandom.Instance.GetArrayRandom(map);

        // Any null pick is replaced by the default unit, so the caller gets a non-null prefab as
        // long as unit itself is set.
        if (tmp == null)
        {
            tmp = unit;
            Debug.LogWarning(type + "未找配置资源，因此使用默认模块代替");
        }
        return tmp;
    }

    private UnitType GetRandomType()
    {
        return (UnitType)MyRandom.Instance.RandomRange((int)UnitType.unit, (int)UnitType.narrow + 1);
    }

    /// <summary>
    /// Unlike GetFromCommand, returns unit for an empty array and skips the random call for a
    /// single entry. It expects a non-null array.
    /// </summary>
    private GameObject GetMapOneRandom(UnitType type)
    {
        GameObject[] map = GetMapArray(type);
        if (map.Length == 0)
        {
            return unit;
        }
        else if (map.Length == 1)
        {
            return map[0];
        }
        else
        {
            int rand = MyRandom.Instance.RandomRange(0, map.Length);
            return map[rand];
        }
    }

    private GameObject[] GetMapArray(UnitType type)
    {
        switch (type)
        {
            case UnitType.unit:
                // unit has no array field of its own, so each call wraps it in a new one-element
                // array.
                return new GameObject[] { unit };
            case UnitType.jump:
                return jump;
            case UnitType.bridge:
                return bridge;
            case UnitType.ramp:
                return ramp;
            case UnitType.move:
                return move;
            case UnitType.ball:
                return ball;
            case UnitType.room:
                return room;
            case UnitType.hole:
                return hole;
            case UnitType.narrow:
                return narrow;
            default:
                return new GameObject[] { unit };
        }
    }
}
