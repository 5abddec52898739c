/*
 * Pairs a plain read-write running flag with a protected DispatcherTimer for derived classes;
 * neither touches the other.
 */
using System.Windows.Threading;
using System.Windows;

namespace DorsaRel.Services
{
    public class AbstractTimer
    {
        bool running;
         protected DispatcherTimer timer;
        public bool Running
        {
            get { return running; }
            set { running = value; }
        }

    }
}
