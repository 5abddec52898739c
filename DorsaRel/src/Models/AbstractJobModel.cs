/*
 * Base for job entries shown in the UI. Each job holds display strings (icon path, status image
 * path, name, error count, unit) and a scan flag, and every setter raises a change notification so
 * bound views refresh. The Perform command is never disabled and calls Action, which each subclass
 * defines along with ChangeView. RegDefragJobModel, for example, makes Action switch the view
 * first and then start work on another view model.
 */
using System;
using UtiFramework;

using DorsaRel.Services;
using DorsaRel.ViewModels;

namespace DorsaRel.Models
{
    public abstract class AbstractJobModel : ViewModelBase
    {
        private string iconsrc;
        private string status_src;
        private string jobname;
        private string errorcount;
        private string unit;
        private bool needToScan;

        private SimpleCommand perform;


        public AbstractJobModel()
        {
            // Set through the property, so even the initial status image raises a notification. A
            // subclass constructor runs after this one and can replace it.
            Status_src = "/GarbeZo;component/Images/exclamation point.png";

            // The command is never disabled, and executing it just calls the subclass's Action.
            perform = new SimpleCommand() { CanExecuteDelegate = x => true, ExecuteDelegate = x => Action() };
        }

        public string Iconsrc
        {
            get
            {
                return iconsrc;
            }

            set
            {
                iconsrc = value;
                NotifyPropertyChanged("Iconsrc");
            }
        }

        public string Status_src
        {
            get
            {
                return status_src;
            }

            set
            {
                status_src = value;
                NotifyPropertyChanged("Status_src");
            }
        }

        public string Jobname
        {
            get
            {
                return jobname;
            }

            set
            {
                jobname = value;
                NotifyPropertyChanged("Jobname");
            }
        }

        /// <summary>
        /// Kept as text rather than a number, so callers format the count before setting it.
        /// </summary>
        public string Errorcount
        {
            get
            {
                return errorcount;
            }

            set
            {
                errorcount = value;
                NotifyPropertyChanged("Errorcount");
            }
        }

        public string Unit
        {
            get
            {
                return unit;
            }

            set
            {
                unit = value;
                NotifyPropertyChanged("Unit");
            }
        }
        public bool NeedToScan
        {
            get
            {
                return needToScan;
            }

            set
            {
                needToScan = value;
                NotifyPropertyChanged("NeedToScan");
            }
        }





        public SimpleCommand Perform
        {
            get
            {
                return perform;
            }
            
        }

        /// <summary>
        /// Called by Perform, so subclasses put the job's work here.
        /// </summary>
        public abstract void Action();

        /// <summary>
        /// Meant to switch to this job's view. RegDefragJobModel calls it at the start of Action.
        /// </summary>
        public abstract void ChangeView();


    }
}
