/*
 * Unit field keys, valued 0 to 17 in declaration order. Adding a member in the middle renumbers
 * all later ones.
 */
namespace CL15{
    public enum DUNIT{
        NAME,
        TYPE,
        BATTLE_TYPE,
        ATTACK,
        COUNTER,
        DIFFENCE,
        ATTACK_HANI,
        SKILL,
        SKILL_RATE,
        STATUS_CHANGE,
        STATUS_CHANGE_RATE,
        HEAL,
        HEAL_POWER,
        POINT_ATTACK,
        COUNTER_STRONG,
        RENKEI,
        TYOUTYAKU,
        COMMENT,
    }
}
