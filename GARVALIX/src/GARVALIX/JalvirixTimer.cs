namespace GARVALIX
{
    /// <summary>
    /// Ping-pongs between MinNum and MaxNum. IsRising is true while rising.
    /// </summary>
    public class JalvirixTimer
    {
        private bool IsRising = false;
        private float Data = 0.00f;
        private float MaxNum = 0.00f;
        private float MinNum = 0.00f;
        private int Speed = 0;

        /// <summary>
        /// Speed is a multiplier on the frame delta per second of change. IsRising starts false, so
        /// the value first falls toward MinNum.
        /// </summary>
        public JalvirixTimer(float initnum, float maxnum, float minnum, int speed)
        {
            Data = initnum;
            MaxNum = maxnum;
            MinNum = minnum;
            Speed = speed;
        }

        public float Calc()
        {
            if(IsRising)
            {
                Data += (float)GV.P_Timer.GetDeltaTime(true) * Speed;
                // Clamps to the bound, and the excess beyond it is discarded.
                if (Data >= MaxNum)
                {
                    Data = MaxNum;
                    IsRising = false;
                }
            }
            else
            {
                Data -= (float)GV.P_Timer.GetDeltaTime(true) * Speed;
                if (Data <= MinNum)
                {
                    Data = MinNum;
                    IsRising = true;
                }
            }

            return Data;
        }

        public float GetData()
        {
            return Data;
        }
  
    }
}
