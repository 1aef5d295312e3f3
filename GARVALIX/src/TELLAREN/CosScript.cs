/*
 * Parses a line-based script that declares named textures and ints before a DRAW--- marker,
 * keeping each name in a list parallel to its value. Load fills the lists. Reset, End and Dispose
 * pass each texture to JalvirixFunc.End and then drop the texture and value lists. CodeParts links
 * nodes into a tree of parent, sibling and child parts, and ends them recursively.
 */
using System;
using System.Collections.Generic;

using GARVALIX;

namespace TELLAREN
{
    public class CosScript : IDisposable
    {
        public enum VALUE_TYPE:int
        {
            INT=0,
            FLOAT,
            STRING,
            BOOL,
        }

        List<Tex2D> TexData = null;
        List<string> TexDataName = null;
        
        /// <summary>
        /// Values and ValueName are parallel lists: the value at an index belongs to the name at
        /// the same index.
        /// </summary>
        List<object> Values = null;
        List<string> ValueName = null;

        CodeParts Codes = null;

        /// <summary>
        /// End ends the child chain before the sibling chain, so ending a node also ends everything
        /// below and after it. The recursion grows as deep as the chains are long.
        /// </summary>
        public class CodeParts:IDisposable
        {
            CosScript BaseScript = null;

            CodeParts ParentScriptPart = null;
            CodeParts SibScriptPart = null;
            CodeParts ChildScriptPart = null;

            public CodeParts(CosScript basescript)
            {
                BaseScript = basescript;
            }

            public void Dispose()
            {
            }
            public void End()
            {
                Dispose();

                if (ChildScriptPart != null) ChildScriptPart.End();
                if (SibScriptPart != null) SibScriptPart.End();
            }

        }

        public CosScript()
        {
            TexData = new List<Tex2D>();
            TexDataName = new List<string>();
            Values = new List<object>();
            ValueName = new List<string>();

               

        }

        public void Load(string code)
        {
            // Lines are split on newline only, so any carriage return stays in the text passed to
            // DevineString.
            string[] command_lines = code.Split('\n');
            int i = 0;
            // Reading stops at a DRAW--- line or after the last line.
            while (i < command_lines.Length)
            {
                string[] command = JalvirixString.DevineString(command_lines[i]);
                // Lines that yield no tokens are skipped, and so are GLOBAL--- markers.
                if (command.Length == 0 )
                {
                    i++;
                    continue;
                }

                if (command[0] == "GLOBAL---")
                {
                    i++;
                    continue;
                }

                if (command[0] == "DRAW---")
                {
                    i++;
                    break;
                }

                if (command[0] == "Tex2D")
                {
                    // The expected tokens are Tex2D, name, =, width, height, r, g, b, a. A missing
                    // = only shows a message, and parsing continues with the same tokens.
                    if (command[2] != "=") MsgBox.Show("コードエラーです：" + command[2]);
                    TexDataName.Add(command[1]);
                    int aa = 0;
                    // A texture of that size and colour is built only when the fourth token parses
                    // as an integer; otherwise no texture is added.
                    if (int.TryParse(command[3], out aa))
                    {
                        int width = int.Parse(command[3]);
                        int heigth = int.Parse(command[4]);
                        int r = int.Parse(command[5]);
                        int g = int.Parse(command[6]);
                        int b = int.Parse(command[7]);
                        int a = int.Parse(command[8]);

                        TexData.Add(new Tex2D(width,heigth,r,g,b,a));
                    }
                    else
                    {
                    }
                }
                else if (command[0] == "int")
                {
                    if (command[2] != "=") MsgBox.Show("コードエラーです：" + command[2]);
                    // The form is int name = value; a value that is not an integer throws from
                    // int.Parse.
                    Values.Add(int.Parse(command[3]));
                    ValueName.Add(command[1]);
                }
                else
                {
                    // An unknown first token shows a message, and the line is then skipped.
                    MsgBox.Show("コードエラーです：" + command[0]);
                }

                i++;
            }

        }

        public void Run()
        {
        }
        /// <summary>
        /// The null checks let Reset run again after End or Dispose with no further effect.
        /// Afterwards TexData and Values are null, so Load, which adds to them, needs a new
        /// instance.
        /// </summary>
        public void Reset()
        {
            if (TexData != null)
            {
                for (int i = 0; i < TexData.Count; i++)
                {
                    JalvirixFunc.End(TexData[i]);
                }
            }
            if (TexData != null) TexData.Clear();
            TexData = null;

            if (Values != null) Values.Clear();
            Values = null;

        }
        
        public void End()
        {
            Dispose();
        }
        public void Dispose()
        {
            Reset();
        }
    }
}
