/*
 * Game event that carries a show/hide flag, a type number, the skill data to display and a
 * position.
 */
using UnityEngine;

public class SkillShowEvent : GameEvent
{
    public int type;
    public bool isShow;
    public SkillData skillData;
    public Vector3 pos;
    public SkillShowEvent(int type, bool isShow, SkillData skillData, Vector3 pos)
    {
        this.type = type;
        this.isShow = isShow;
        this.skillData = skillData;
        this.pos = pos;
    }
}
