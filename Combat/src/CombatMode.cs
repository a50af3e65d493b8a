using UnityEngine;

/// <summary>
/// Starts at 1; a CombatMode of 0 is not a defined mode.
/// </summary>
public enum CombatMode
{
    Normal = 1,//一般模式(关卡)
    Tutorial = 2,
    Plot =3,//剧情战斗
    Boss=4,//boss战
    Trial = 5//试炼
}
