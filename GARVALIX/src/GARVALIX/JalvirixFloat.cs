/*
 * Plays back a float that moves piecewise-linearly between key values. SetData supplies each
 * segment's duration and start value, each Calc advances the clock by the timer's frame delta and
 * recomputes Value, and GetValue reads it. SetRepeatNum sets how often playback wraps, and -1
 * means forever. Calc needs SetData with at least one frame first.
 */
namespace GARVALIX
{
    public class JalvirixFloat
    {
        private float Value = 0.00f;
        private float CurrentTime = 0.00f;
        private int CurrentFrameNum = 0;
        private int CurrentRepeatFrameNum = 0;

        /// <summary>
        /// FrameTime[i] is the duration of the segment from FrameValue[i] to the next value; the
        /// last segment returns to FrameValue[0].
        /// </summary>
        private float[] FrameTime = null;
        private float[] FrameValue = null;
        private int NumFrameCount = 0;
        private int NumRepaet = -1;

        private bool IsStop = false;

        public JalvirixFloat()
        {
            FrameTime = new float[0];
            FrameValue = new float[0];
        }

        public void SetData(float[] frametime,float[] value)
        {
            NumFrameCount = frametime.Length;
            FrameTime = new float[NumFrameCount];
            FrameValue = new float[NumFrameCount];
            for(int lo=0;lo<NumFrameCount;lo++)
            {
                FrameTime[lo] = frametime[lo];
                FrameValue[lo] = value[lo];
            }
        }

        public void SetRepeatNum(int num)
        {
            NumRepaet = num;
        }

        public float GetValue()
        {
            return Value;
        }

        public void SetValue(float value)
        {
            Value = value;
        }

        public void Calc()
        {
            if(!IsStop)
                CurrentTime += (float)GV.P_Timer.GetDeltaTime(true);

            // Only one boundary is crossed per call; leftover time carries into the next segment.
            if (CurrentTime >= FrameTime[CurrentFrameNum])
            {
                CurrentTime -= FrameTime[CurrentFrameNum];
                CurrentFrameNum++;
                if (CurrentFrameNum >= NumFrameCount)
                {
                    // With NumRepaet 2 the counter goes from 0 to 1 to 2 on two wraps, and
                    // playback stops at the third end; with 0 it stops after one pass.
                    if (NumRepaet == 0 || (CurrentRepeatFrameNum == NumRepaet && NumRepaet != 0) )
                    {
                        // 最後の区間の終わり(FrameValue[0])で止める
                        IsStop = true;
                        CurrentFrameNum = NumFrameCount - 1;
                        CurrentTime = FrameTime[CurrentFrameNum];
                    }

                    else if (NumRepaet != -1)
                    {
                        CurrentRepeatFrameNum++;
                        CurrentFrameNum = 0;
                    }
                    else
                    {
                        CurrentFrameNum = 0;
                    }
                    
                }
            }

            // Example: FrameTime {1,2} and FrameValue {0,10}, 0.5 s into frame 0, give incline 0.5
            // and Value 5.
            float incline = CurrentTime / FrameTime[CurrentFrameNum];
            if(CurrentFrameNum!= NumFrameCount-1)
                Value = FrameValue[CurrentFrameNum] * (1.00f - incline) + FrameValue[CurrentFrameNum + 1] * incline;

            else
                Value = FrameValue[CurrentFrameNum] * (1.00f - incline) + FrameValue[0] * incline;

        }

    }
}
