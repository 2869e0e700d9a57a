/*
 * Picks the item template for task entries: MT_TaskBatch_ACAD items whose task type casts to
 * MT_TASK.DWF_GEO get DWFGeoTemplate, every other such item gets PltTemplate, and items of any
 * other type fall back to the base selector.
 */
using System.Windows;
using System.Windows.Controls;
using TASK_MANAGER.Business_Logic.Tasks;

namespace MT_CONTROLS.TaskTemplate
{
    public class TaskTemlateSector : DataTemplateSelector
    {
        public DataTemplate DWFGeoTemplate { get; set; }
        public DataTemplate PltTemplate { get; set; }

        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            MT_TaskBatch_ACAD el_ACAD = item as MT_TaskBatch_ACAD;

            if (el_ACAD == null)
                return base.SelectTemplate(item, container);
            if ((MT_TASK)el_ACAD.TASK_TYPE == MT_TASK.DWF_GEO)
            {
                return DWFGeoTemplate;
            }
            return PltTemplate;
        }
    }
}
