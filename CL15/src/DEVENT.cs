/*
 * Keys for event data fields. Members are numbered from 0 in declaration order.
 */
namespace CL15
{
    public enum DEVENT {

        //フラグ
        CANCHOISE,//0:選べない 1:選べる

        //位置指定
        LOCATION,
        MAKOUSYOU1,
        MAKOUSYOU2,


        //セリフ本文
        SAY_MA1_NAME,
        SAY_MA1_GRA,
        SAY_MA1_COMMENT,
        SAY_MA2_NAME,
        SAY_MA2_GRA,
        SAY_MA2_COMMENT,
    }
}
