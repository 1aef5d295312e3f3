/*
 * Faction setting field keys, numbered from 0. The ten UNITn_TYPE keys run from 2 to 11 and the
 * ten UNITn_HP keys from 12 to 21, so unit n's key is UNIT0_TYPE + n or UNIT0_HP + n.
 */
namespace CL15
{
    public enum DSEIRYOKU {
        NAME,//設定名
        TYPE,//設定タイプ
        UNIT0_TYPE,
        UNIT1_TYPE,
        UNIT2_TYPE,
        UNIT3_TYPE,
        UNIT4_TYPE,
        UNIT5_TYPE,
        UNIT6_TYPE,
        UNIT7_TYPE,
        UNIT8_TYPE,
        UNIT9_TYPE,
        UNIT0_HP,
        UNIT1_HP,
        UNIT2_HP,
        UNIT3_HP,
        UNIT4_HP,
        UNIT5_HP,
        UNIT6_HP,
        UNIT7_HP,
        UNIT8_HP,
        UNIT9_HP,
        UNIT_BONUS,
        MARYOKU_BONUS,
        COMMENT,
        INIT_MONEY,
        INIT_SELECTABLE,
    }
}
