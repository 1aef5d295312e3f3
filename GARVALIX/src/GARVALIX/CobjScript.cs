/*
 * Defines int enums for task states, task kinds and priority levels. It also declares a
 * parameterless void delegate, aliased as TASK_MAIN_FUNC within this file.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System.Windows.Forms;


namespace GARVALIX
{
    using TASK_MAIN_FUNC=taskMainFunc;

    public enum TaskState:int { SYSTEM = 0, ON, OFF, WAIT, KILL }	        //タスク状態格納列挙型
    public enum TaskType:int { SYSTEM = 0, GAMEPARTS }						//TASK_TYPE列挙型
    public enum TaskPrio:int { SYSTEM_TOP = 0, SYSTEM_INIT, SYSTEM_GAMEMAIN, SYSTEM_TAIL }

    public delegate void taskMainFunc();
}
