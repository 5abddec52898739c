/*
 * Drives the live process chart. The first GetInstance call creates the singleton and starts a
 * one-second DispatcherTimer, which keeps ticking from then on. Each tick redraws only while
 * AbstractTimer's Running flag is set and a LiveProcess view model has been assigned.
 * MainWindowViewModel turns Running on only while the live process module is shown.
 */
using System;
using System.Windows.Threading;
using DorsaRel.ViewModels;

namespace DorsaRel.Services
{
    /// <summary>
    /// Ticks once a second and, while Running, refreshes the live process screen.
    /// </summary>
    public class LiveProcessTimer : AbstractTimer
    {
        private static LiveProcessTimer instance;
        private LiveProcessViewModel liveProcess;

        private LiveProcessTimer()
        {
            timer = new DispatcherTimer() { Interval = TimeSpan.FromSeconds(1) };
            timer.Tick += new EventHandler(timer_Tick);
            // Ticks run on the dispatcher of the thread that first calls GetInstance.
            timer.Start();
        }

        public static LiveProcessTimer GetInstance()
        {
            if (instance == null)
            {
                instance = new LiveProcessTimer();
            }
            return instance;
        }

        public LiveProcessViewModel LiveProcess
        {
            get { return liveProcess; }
            set { liveProcess = value; }
        }

        private void timer_Tick(object sender, EventArgs e)
        {
            // A tick before LiveProcess is assigned, or while Running is false, does nothing.
            if (Running && liveProcess != null)
            {
                liveProcess.createRealtimeChart();
            }
        }
    }
}
