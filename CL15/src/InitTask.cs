/*
 * Calls CL15G.InitTask from its single step function, then passes itself to TaskManager.TargetKill
 * in the same step.
 */
using System.Threading.Tasks;

namespace CL15
{
    public class InitTask : GARVALIX.Task
    {

        public InitTask()
        {

            MainFunc = new GARVALIX.taskMainFunc[1];
            MainFunc[0] = MainFunc_0;
        }

        public void MainFunc_0()
        {

            CL15G.InitTask();
            GARVALIX.TaskManager.TargetKill(this);
        }
    }
}
