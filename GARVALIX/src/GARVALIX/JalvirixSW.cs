/*
 * Buffers lines in memory through the Write overloads and writes them all to the file, one per
 * line, only when End is called; it then clears the buffer.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Text;

namespace GARVALIX
{
    public class JalvirixSW : IDisposable
    {
        private StreamWriter SW = null;
        private List<string> SaveData = null;
        private string SaveDataPath = "";

        public JalvirixSW(string path)
        {
            SaveDataPath = path;
            SaveData = new List<string>();
        }

        public void Write(string data)
        {
            SaveData.Add(data);
           
        }
        public void Write(int data)
        {
            SaveData.Add(data.ToString());
            
        }
        /// <summary>
        /// Formats with the current culture, which float.TryParse in JalvirixSR also uses by
        /// default.
        /// </summary>
        public void Write(float data)
        {
            SaveData.Add(data.ToString());
            
        }

        public void Dispose()
        {
            
        }

        public void End()
        {
            // Overwrites the file rather than appending, using Shift-JIS to match JalvirixSR.
            Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
            SW = new StreamWriter(SaveDataPath,false, Encoding.GetEncoding("shift_jis"));
            for (int lo = 0; lo < SaveData.Count; lo++)
                SW.WriteLine(SaveData[lo]);
            SW.Close();
            SW.Dispose();

            // Because the buffer is cleared, a second End truncates the file to empty.
            SaveData.Clear();
            Dispose();
        }

    }
}
