// View models of equipment: the catalogue, the player's pieces, loadout pages and crafting.
using System;
using System.Collections.Generic;

namespace View
{
    public class VEquipment
    {
        public int id;
        public string name;
        public string desc;
        public EquipType type;
        public int hp;
        public int shield;
        public int attack;
        public int magicPower;
        public int armor;
        public int resistance;
        public EquipAttr attr;

        // One text line per attribute set in attr (a true flag or a non-zero number), in field order:
        // the language text "EQUIP_ATTR_" + upper-case field name, with {0} replaced by the number.
        public List<string> GetAttributes()
        {
            var list = new List<string>();
            if (attr == null) return list;
            foreach (var f in typeof(EquipAttr).GetFields())
            {
                object v = f.GetValue(attr);
                if (v is bool b ? b : (int)v != 0)
                    list.Add(string.Format(Localizer.GetText("EQUIP_ATTR_" + f.Name.ToUpper()), v));
            }
            return list;
        }
    }

    public class VEquipRelation
    {
        public int parentEquipId;
        public int equipId;
    }

    public class VUserEquip
    {
        public int id;
        public int equipId;
    }

    // The five slots of a loadout (equipment ids, 0 = empty).
    public class EquipSuit
    {
        public int weaponId;
        public int armorId;
        public int drugId;
        public int decorationId1;
        public int decorationId2;
    }

    public class VEquipPage : EquipSuit
    {
        public int id;
        public string name;
        public int status;
    }

    public class VEquipCompose
    {
        public int gold;
        public List<VEquipItem> items;
    }

    public class VEquipItem
    {
        public int id;
        public int num;
        public int have;
    }
}

namespace View.Request
{
    public class UpdatePage
    {
        public int id;
        public string name;
        public int[] uEquipIds;
    }
}
