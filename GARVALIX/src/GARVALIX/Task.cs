/*
 * Base for per-frame tasks. A subclass fills MainFunc and changes behaviour by setting FuncNumber;
 * Type, Prio and State are set by TaskManager.Add.
 */
using System;

namespace GARVALIX
{
    /// <summary>
    /// タスクの基底クラス。MainFunc[FuncNumber] が TaskManager.Loop から毎フレーム1回呼ばれる。
    /// </summary>
    public class Task : IDisposable
    {
        public taskMainFunc[] MainFunc = null;
        //毎フレーム実行するMainFuncの番号
        public int FuncNumber = 0;
        public TaskType Type = TaskType.SYSTEM;
        public int Prio = 0;
        public TaskState State = TaskState.ON;

        public void Dispose()
        {
        }

        public virtual void End()
        {
            Dispose();
        }
    }
}
