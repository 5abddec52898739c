/*
 * Checks for a newer version and passes the result to the dashboard. VersionChecker.XmlParser runs
 * first, then checkUpdate decides the bool handed to DashboardViewModel.updateUpdate through the
 * current thread's dispatcher. ViewModelBase must be a DashboardViewModel, or the cast throws.
 */
using DorsaRel.Models;
using DorsaRel.ViewModels;
using DorsaRel.Util.VersionControl;
using System.Windows.Threading;

namespace DorsaRel.Jobs
{
    class UpdateJob:AbstractJob
    {

        public delegate void updatestatus(bool status);
        public override void process()
        {
           
          
            VersionChecker.XmlParser();
         
            if (VersionChecker.checkUpdate())
            {
              
                Dispatcher.CurrentDispatcher.Invoke( new updatestatus(((DashboardViewModel)this.ViewModelBase).updateUpdate),
                new object[] { true });
                


            }
            else
            {
                Dispatcher.CurrentDispatcher.Invoke(new updatestatus(((DashboardViewModel)this.ViewModelBase).updateUpdate),
                new object[] { false });
                
            }
        }


       

    }
}
