/*
 * Map point field keys. UnitMark reads screen positions through CL15D.GetInt with POSI_X and
 * POSI_Y.
 */
namespace CL15
{
    public enum DMAP {

        NOUSE,
        POSI_X,
        POSI_Y,
        LINK_0,
        LINK_1,
        LINK_2,
        LINK_3,
        SEIRYOKU_INIT,
        SEA,
        AREA,
        BOSS_NO,
        BOSS_HP, //ボスがいない場合のボスHP.
    }
}
