/*
 * Map information field keys, valued 0 to 17 in declaration order. Inserting a member renumbers
 * every member after it.
 */
namespace CL15
{
    public enum DMAPINFO {

        NAME,
        TEXNUM_X,
        TEXNUM_Y,
        POSI_X_INIT,
        POSI_Y_INIT,
        POSI_X_MIN,
        POSI_Y_MIN,
        POSI_X_MAX,
        POSI_Y_MAX,
        COMMENT,
        LV_MAIN,
        LV_TIHOU,
        MAX_TURN,
        MARYOKU_BONUS,
        EXP_BONUS,
        KUROIKIRI_HASSEI_RATE,
        KUROIKIRI_MAXNUM,
        KUROIKIRI_HP,

    }
}
