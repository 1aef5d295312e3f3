//比率から値を取得する

using System;
using System.Collections.Generic;

namespace GARVALIX
{
    /// <summary>
    /// Stores keys sorted by time and returns values linearly interpolated between them, clamped to
    /// the first and last key.
    /// </summary>
    public class JalvirixKey : IDisposable
    {
        private List<float> Key_Time = null;
        private List<float> Key_Value = null;

        public JalvirixKey()
        {
            Key_Time = new List<float>();
            Key_Value = new List<float>();

            
        }

        /// <summary>
        /// Inserts before the first later key, so the lists stay ascending; a time already present
        /// only has its value replaced.
        /// </summary>
        public void SetKey(float time, float value)
        {
            if (Key_Time.Count == 0)
            {
                Key_Time.Add(time);
                Key_Value.Add(value);
            }
            else
            {
                for(int i=0;i<Key_Time.Count;i++)
                {
                    if(time < Key_Time[i])
                    {
                        Key_Time.Insert(i, time);
                        Key_Value.Insert(i, value);
                        return;
                    }

                    else if(time == Key_Time[i])
                    {
                        Key_Value[i] = value;
                        return;
                    }
                }

                Key_Time.Add(time);
                Key_Value.Add(value);
            }
        }

        /// <summary>
        /// Needs at least one key; with none, the Count-1 index is out of range.
        /// </summary>
        public float GetData(float time)
        {
            if (Key_Time.Count == 1)
                return Key_Value[Key_Time.Count - 1];

            else if (Key_Time[Key_Time.Count - 1] <= time)
                return Key_Value[Key_Time.Count-1];

            else if (Key_Time[0] >= time)
                return Key_Value[0];

            else
            {
                // The earlier branches ensure Key_Time[0] < time, so the first later key is at
                // index 1 or above and lo-1 is valid.
                for (int lo = 0; lo < Key_Time.Count; lo++)
                {
                    if (Key_Time[lo] > time)
                    {
                        // Example: keys (0,10) and (2,30) at time 0.5 give inclination 0.25 and a
                        // result of 15.
                        float inclination = (time - Key_Time[lo - 1]) / (Key_Time[lo] - Key_Time[lo - 1]);
                        return Key_Value[lo - 1] + (Key_Value[lo] - Key_Value[lo - 1]) * inclination;
                    }

                }
            }
            // Reached only when no comparison holds, as with a NaN time.
            return -1;
        }




        public void Dispose()
        {
            
        }

        public void End()
        {
            Key_Time.Clear();
            Key_Value.Clear();

            Dispose();
        }

    }
}
