namespace CL15
{
    /// <summary>
    /// ユニット表の TYPE 列 (0:武将 1:兵士 2:魔光章 3:黒い霧) のうち戦闘の属性計算で使うもの
    /// </summary>
    public enum UNIT_TYPE { ELECTRIC = 2, GHOST = 3 }

    /// <summary>
    /// ユニット表の 0/1 フラグ列 (COUNTER_STRONG, RENKEI, TYOUTYAKU, HEAL) の値
    /// </summary>
    public enum COUNTER_TYPE { FALSE = 0, TRUE = 1 }
    public enum RENKEI_TYPE { ON = 1 }
    public enum APNUM_TYPE { ON = 1 }

    /// <summary>
    /// ユニット表の POINT_ATTACK 列 (10以上は反撃を受けない)
    /// </summary>
    public enum POINT_ATTACK_TYPE { NORMAL = 0, AREA = 1 }
}
