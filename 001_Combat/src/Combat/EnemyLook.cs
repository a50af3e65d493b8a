using UnityEngine;

namespace Combat
{
    /// <summary>
    /// The enemy preview panel of the prepare screens (EnemyLookIcon/EnemyLookSkill rows).
    /// Its contents come with their own issue; for now SetData has a default body.
    /// </summary>
    public class EnemyLook : MonoBehaviour
    {
        public void SetData()
        {
        }
    }
}
