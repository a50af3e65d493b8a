using UnityEngine;

namespace Trial
{
    /// <summary>
    /// A fallen hero slot on the fete screen.
    /// Its contents come with their own issue; for now the members are declared with default bodies.
    /// </summary>
    public class DieHero : MonoBehaviour
    {
        public bool IsChoose { get; set; }
        public View.VHero VHero { get; private set; }

        public void SetData(View.THero hero)
        {
        }

        public void Hide()
        {
        }
    }
}
