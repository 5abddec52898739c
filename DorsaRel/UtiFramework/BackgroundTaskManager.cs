using System;
using System.ComponentModel;

namespace UtiFramework
{
    /// <summary>
    /// Runs task on a worker thread and hands its result to onCompleted on the thread that started it.
    /// </summary>
    public class BackgroundTaskManager<T>
    {
        private readonly Func<T> task;
        private readonly Action<T> onCompleted;

        public BackgroundTaskManager(Func<T> task, Action<T> onCompleted)
        {
            this.task = task;
            this.onCompleted = onCompleted;
        }

        public void RunBackgroundTask()
        {
            BackgroundWorker worker = new BackgroundWorker();
            worker.DoWork += (s, e) => e.Result = this.task();
            worker.RunWorkerCompleted += (s, e) =>
            {
                if (e.Error != null)
                {
                    Console.WriteLine(e.Error.Message);
                    return;
                }
                this.onCompleted((T)e.Result);
            };
            worker.RunWorkerAsync();
        }
    }
}
