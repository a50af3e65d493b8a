// View model of an equipment's special attributes (VEquipment.attr); percents are whole numbers.
namespace View
{
    /// <summary>
    /// Holds only public fields and no logic, so every value comes from whoever fills it; a field
    /// that is never set keeps its default, false or 0, which for a flag means off.
    /// </summary>
    public class EquipAttr
    {
        /// <summary>
        /// Yes-or-no attributes; the names stand as given, and nothing here ties one flag to
        /// another or to the numbers below.
        /// </summary>
        public bool attackedCrit, attackedToBurn, backCrit, backNoRange, backToBack, bleedCrit, cantBack, cantStore,
            ctlz2ArmUp, ctlz2AtkUp, ctlz2ClrBleed, ctlz2ClrBurn, ctlz2ClrDebuff, ctlz2ClrInjury, ctlz2ClrPoison,
            ctlz2PowUp, ctlz2Prevent, ctlz2Recover, ctlz2ResUp, ctlz3ArmUp, ctlz3AtkUp, ctlz3ClrDebuff,
            ctlz3Exceting, ctlz3Focus, ctlz3Prevent, ctlz3ResUp, ctlz4Exceting, ctlz4Focus, ctlz4Invince,
            damagedBurn, dieBoom, endRisk, fightShd, hpToShd, isFrogPoison, isHpToEnergy, isMysticSword, killChase,
            magicCrit, magicOnlyDef, noARM, noBack, noBleed, noBuff, noBurn, noChaos, noDeBuff, noFreeze,
            noMedicinal, noPoison, noRES, noSHD, notChaos, notMagic, notPhysic, phyAndMagicDef, physicOnlyDef,
            poisonCrit, raidBleed, raidBurning, raidCrit, raidPoison, randToHeart, riskCrit, shdNoUse, shdOnce,
            shiledToSword, skillMagicUp, toxicInjury, toxicPoison, toxicSleep, toxicWeak;
        /// <summary>
        /// Counts that are not in the percent group on the next line. In that group a critScale of
        /// 50 stands for 50 percent, not 0.5.
        /// </summary>
        public int armorBreak, collageAdd, damagedEnergy, damagedSHD, drugEnergy, drugFixedHP, energyHP, maxHP,
            qinSound, reduceTech, skillAddHP;
        // percents
        public int critScale, damageMore, damagedLess, damagedMore, deBuffSHD, drugScaleHP, freezeMore, leach,
            lessAOE, magicAddPhysic, magicMore, magicToChaos, noBackLess, notCritScale, physicMore, physicToChaos,
            physicToMagic, recoveryMore, reflectDamage, saveEnergy, shareDamage, shdDgLess, shdKeepScale, spurt,
            startAddHP, startAddShd;
    }
}
