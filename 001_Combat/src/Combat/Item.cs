using UnityEngine;

namespace Combat
{
    /// <summary>
    /// One cell of the battlefield grid (the map data of a cell is MapEditor.Item).
    /// The cell's behaviour comes with the grid's issue; for now the members are declared with default bodies.
    /// </summary>
    public class Item : MonoBehaviour
    {
        public GameObject redGO; //攻击边缘标记
        public _Vector position; //格子坐标
        public Organism Body { get; set; } //格子上的单位
        public MapEditor.TerrainAttr attribute { get; set; } //地形
        public Trigger Trigger { get; set; } //格子触发器
        public bool IsAttackable { get; private set; }
        public bool IsHelpable { get; set; }

        public bool IsOccupiable(int monsterId)
        {
            return false;
        }

        public bool IsOccupiable(Character c)
        {
            return false;
        }

        public bool HasBody(bool isEnemy)
        {
            return false;
        }

        public void ShowCollage(Texture tex)
        {
        }

        public void DoTrigger()
        {
        }

        public void DoEvent()
        {
        }
    }
}
