/*
 * Keeps every task in one list sorted by type and then priority. Once per Loop it runs the tasks
 * in ON or SYSTEM state, after updating input, timer and music. Tasks marked KILL are removed and
 * ended after all tasks have run.
 */
using System.Collections.Generic;

namespace GARVALIX
{
    /// <summary>
    /// タスク管理。TaskType、優先度の順にタスクを並べ、毎フレーム入力と時間を更新してから実行する。
    /// </summary>
    public static class TaskManager
    {
        private static List<Task> TaskList = null;

        public static void Init()
        {
            TaskList = new List<Task>();
        }

        public static void Add(Task task, TaskType type, int prio)
        {
            task.Type = type;
            task.Prio = prio;
            task.State = TaskState.ON;
            //同じ順位のタスクは後に追加したものが後に実行される
            int i = 0;
            while (i < TaskList.Count && (TaskList[i].Type < type || (TaskList[i].Type == type && TaskList[i].Prio <= prio))) i++;
            TaskList.Insert(i, task);
        }

        /// <summary>
        /// 1フレーム分の処理。ループ中に追加されたタスクは次のフレームから動く。
        /// </summary>
        public static void Loop()
        {
            GV.P_Input.CheckInput();
            // The timer is updated before any task runs, so every task and the music fade see the
            // same delta this frame.
            GV.P_Timer.Calc();
            GV.P_Music.Calc();

            // The copy keeps this frame's set of tasks fixed when a task calls Add or TargetKill.
            Task[] cur = TaskList.ToArray();
            for (int i = 0; i < cur.Length; i++)
            {
                if (cur[i].State != TaskState.ON && cur[i].State != TaskState.SYSTEM) continue;
                cur[i].MainFunc[cur[i].FuncNumber]();
            }

            //Killされたタスクはフレームの最後に終了して外す
            for (int i = TaskList.Count - 1; i >= 0; i--)
            {
                if (TaskList[i].State != TaskState.KILL) continue;
                Task t = TaskList[i];
                TaskList.RemoveAt(i);
                t.End();
            }
        }

        public static void TargetKill(Task task)
        {
            task.State = TaskState.KILL;
        }

        public static void AllTaskKillAndDelete()
        {
            // Ends every task whatever its state, then empties the list.
            for (int i = 0; i < TaskList.Count; i++) TaskList[i].End();
            TaskList.Clear();
        }
    }
}
