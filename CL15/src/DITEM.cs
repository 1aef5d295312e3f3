/*
 * Three item field keys, valued 0 to 2 in declaration order.
 */
namespace CL15
{
    public enum DITEM {

        NAME,
        EFFECT,
        COMMENT
        
    }
}
