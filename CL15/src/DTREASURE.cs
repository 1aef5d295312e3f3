/*
 * Treasure field keys, valued 0 to 4 in declaration order.
 */
namespace CL15{
    public enum DTREASURE{
        SYAHON,
        AREA_NUM,
        POSI_X,
        POSI_Y,
        ITEM_NUM,
    }
}
