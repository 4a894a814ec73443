namespace CatalogLoaderCommon
{
    /// <summary>
    /// Base of the project's processes: a name, a main process and a task log that is there from the start.
    /// </summary>
    public class Runnable
    {
        public TaskInfo m_ti = new TaskInfo();

        public virtual string GetName()
        {
            return GetType().Name;
        }

        public virtual void MainProcess(object[] parameters, out object result)
        {
            result = null;
        }
    }
}
