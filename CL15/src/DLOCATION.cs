/*
 * Location field keys, valued 0 to 4 in declaration order.
 */
namespace CL15
{
    public enum DLOCATION{

        NAME,
        POSI_X,
        POSI_Y,
        IS_LEFTDOWN,
        GET_ITEM,
    }

}
