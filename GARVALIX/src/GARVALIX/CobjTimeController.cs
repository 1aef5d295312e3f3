/*
 * Measures the time between Calc calls with a Stopwatch and clamps it to a range.
 */
using System.Diagnostics;

namespace GARVALIX
{
    /// <summary>
    /// フレーム間の経過時間(秒)。TaskManager.Loop の始めに Calc し、そのフレームの間は同じ値を返す。
    /// </summary>
    public class CobjTimeController
    {
        private Stopwatch Watch = null;
        private double DeltaTime = 1.0 / 60.0;
        //読み込みなどで止まったフレームの後に時間が飛びすぎないように1フレームの最大値を決めておく
        private const double MaxDeltaTime = 0.1;

        public CobjTimeController(CobjMain main)
        {
            Watch = new Stopwatch();
        }

        public void Calc()
        {
            // The first Calc finds the watch stopped, so it keeps the default of 1/60 s.
            if (Watch.IsRunning) DeltaTime = Watch.Elapsed.TotalSeconds;
            Watch.Restart();
            // A 2 s stall reads as 0.1 s, and a reading of zero becomes 0.001 s, so per-frame
            // steps never stay at zero.
            if (DeltaTime > MaxDeltaTime) DeltaTime = MaxDeltaTime;
            if (DeltaTime <= 0) DeltaTime = 1.0 / 1000.0;
        }

        public float GetDeltaTime()
        {
            return (float)DeltaTime;
        }

        //isdouble: 精度を落とさずに返す
        public double GetDeltaTime(bool isdouble)
        {
            return DeltaTime;
        }
    }
}
