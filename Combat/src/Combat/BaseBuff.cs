/*
 * Base for every buff, built as a ScriptableObject. On binds the buff to a target and clamps
 * layer, Effect counts turn down by one, and Deal merges an incoming buff into this one.
 * Subclasses supply Do to apply the effect and UnDo to reverse it. Deal calls UnDo and then On, so
 * a stacked buff is removed and applied again with its new layer count. Clone makes a new instance
 * of the runtime type and copies the configured fields, but not source or the target.
 */
using UnityEngine;
using View;

namespace Combat
{
    public abstract class BaseBuff : ScriptableObject
    {
        /**buff编号*/
        public int id;

        public string sname;

        public string bname;

        public string equalName;

        public string desc = "你中了一个未知Buff";

        /**buff类型*/
        public int type = 1;

        public int turn;

        /**buff层数*/
        public int layer = 1;

        /**buff最大叠加层数*/
        public int maxLayer = 1;

        public int maxTurn;

        public Organism source;

        protected Organism _target;

        protected BaseBuff()
        {
        }

        public virtual void On(Organism target)
        {
            _target = target;
            // Clamps stacking: layer 3 with maxLayer 2 becomes 2.
            layer = layer > maxLayer ? maxLayer : layer;
        }

        public virtual void Effect()
        {
            turn--;
        }

        public virtual void Deal(BaseBuff buff)
        {
            // The incoming duration replaces the current one even when the types differ.
            turn = buff.turn;
            if (type == buff.type)
            {
                // The old effect is reversed before layer changes, so an ImmediateBuff applies Do
                // again with the new count instead of adding on top of the old amount.
                UnDo();
                if (source == null)
                    source = buff.source;
                layer += buff.layer;
                On(_target);
                // A Freeze merging into a Burn swaps the Burn for a Freeze, and the reverse case
                // swaps a Freeze for a Burn.
                if (buff is Freeze && this is Burn)
                {
                    _target.RemoveBuff<Burn>();
                    _target.AddBuff<Freeze>();
                }

                if (buff is Burn && this is Freeze)
                {
                    _target.RemoveBuff<Freeze>();
                    _target.AddBuff<Burn>();
                }
            }
            else
            {
                // When the types differ, this buff is removed from the target instead of being
                // merged.
                _target.RemoveBuff(this);
            }
        }

        /**buff被解除*/
        public virtual void UnDo()
        {
        }

        protected abstract void Do();

        /**是否是debuff*/
        public virtual bool IsDebuff
        {
            // Type 1 marks a debuff and type 2 a gain, so other values are neither.
            get { return this.type == 1; }
        }

        public bool IsGain
        {
            get { return this.type == 2; }
        }

        public BaseBuff Clone()
        {
            var obj = (CreateInstance(this.GetType()) as BaseBuff);
            obj.id = this.id;
            obj.sname = this.sname;
            obj.bname = this.bname;
            obj.equalName = this.equalName;
            obj.desc = this.desc;
            obj.type = this.type;
            obj.layer = this.layer;
            obj.maxLayer = this.maxLayer;
            obj.turn = this.turn;
            obj.maxTurn = this.maxTurn;
            return obj;
        }
    }
}
