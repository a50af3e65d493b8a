/*
 * Describes one animation: the attacker, the organisms shown in the affect slots, and the ordered
 * steps, each naming its performer and damages.
 */
using System.Collections.Generic;

namespace Combat
{
    public class AnimationData
    {
        public Organism attacker;
        public List<Organism> affecters = new List<Organism>();
        public List<Content> contents = new List<Content>();
    }

    public class Content
    {
        public bool isAttacker;
        /// <summary>
        /// Spine animation name played for this step.
        /// </summary>
        public string name = "attack";
        public List<Damage> damages = new List<Damage>();
    }
}
