/*
 * Holds the prefabs used to build levels, set in the inspector: start, final and goal pieces,
 * small and big room units, four turn-floor variants, and arrays of tutorial, big-room and
 * small-room prefabs. It has no logic.
 */
using UnityEngine;
using SolrotixUtils;

[CreateAssetMenu(fileName = "LevelMapData", menuName = "WheelRush/LevelMapData", order = 0)]
public class LevelMapData : ScriptableObject
{
	[Header("===== 基础模块 =====")]
	public GameObject mapStart;
	public GameObject mapFinal;
	public GameObject mapGoal;
	public GameObject unitSmallRoom;
	public GameObject unitBigRoom;

	[Header("===== 转向平台 =====")]
	public GameObject mapFloorTurn2;
	public GameObject mapFloorTurn4;
	public GameObject mapFloorTurn6;
	public GameObject mapFloorTurn8;

	[Header("===== 教程关卡 =====")]
	public GameObject[] tutorials;
	[Header("===== 游戏关卡 =====")]
	public GameObject[] bigRooms;
    public GameObject[] smallRooms;
}
