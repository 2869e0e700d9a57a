/*
 * Declares a property get/set accessor interface and the delegate types the task code uses to
 * cancel, step progress, open and poll a progress balloon, and report task state.
 */
#region usings
using TASK_MANAGER.MT_Features;
#endregion

namespace TASK_MANAGER
{
    public interface IPropertyAccessor
    {
        object Get(object target);
        void Set(object target, object value);
    }

    public delegate bool MTD_CANCEL();

    public delegate int MTD_ProgressBarStep(int i);

    public delegate ProgressBallon MTD_START_PROGRESS(int count, string task_name, string path_out, string image, int delta);

    public delegate bool MTD_STOP_PROGRESS(ProgressBallon progress);

    public delegate void MTD_TASK_STATE(MT_TaskBatch task, int status);
}
