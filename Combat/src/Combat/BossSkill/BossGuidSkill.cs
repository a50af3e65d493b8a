/*
 * Shows a boss's guided-skill panel with the skill name, the remaining guidTurn count and up to
 * two break markers. SetSkillInfo opens it, TurnGoOn refreshes the count and hides it at zero, and
 * BeBreak hides it once the boss reaches two breaks.
 */
using Combat.BossSkill;
using Combat.HeroSkill;
using UnityEngine;
using UnityEngine.UI;

namespace Combat.BossSkill
{
    public class BossGuidSkill : MonoBehaviour
    {
        public Text skillNameT;
        public Text turnT;
        public Text up1;
        public Text up2;

        Boss boss;
        int breakTimes;

        void Start()
        {

        }

        public void SetSkillInfo(ActiveSkill skill, Boss _boss)
        {
            this.gameObject.SetActive(true);
            this.skillNameT.text = skill.name;
            this.boss = _boss;
            this.turnT.text = this.boss.guidTurn.ToString();
            // This runs right away, so a boss that has already been broken twice never shows the
            // panel.
            BeBreak();
        }

        public void TurnGoOn()
        {
            // A hidden panel stays hidden and later turns do not reopen it.
            if (!this.gameObject.activeSelf)
                return;

            var turn = boss.guidTurn;
            if (turn <= 0)
            {
                this.gameObject.SetActive(false);
            }
            else
            {
                turnT.text = turn.ToString(); 
            }
        }

        public void BeBreak()
        {
            // Zero breaks shows no marker, one shows up1, and two or more shows both and closes
            // the panel.
            breakTimes = boss._turnControlled;
            this.up1.gameObject.SetActive(false);
            this.up2.gameObject.SetActive(false);

            if (breakTimes >= 1)
            {
                this.up1.gameObject.SetActive(true);
            }

            if (breakTimes >= 2)
            {
                this.up2.gameObject.SetActive(true);
                this.gameObject.SetActive(false);
            }
        }
    }
}
