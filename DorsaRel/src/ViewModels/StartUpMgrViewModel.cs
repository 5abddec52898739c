/*
 * Manages startup entries in two lists loaded from a StartUpManager, enabled on the left and
 * disabled on the right. The Apply, Restore and Delete commands refuse to run unless the state is
 * idle. Each sets a matching state and calls checkstates, which works through the selected
 * entries, reloads both lists and sets the state back to idle. All of this runs synchronously on
 * the caller's thread, so the state is idle again when each command returns. Per-entry failures go
 * to the console, and a failed list load is shown in a message box.
 */
using RegCoreLib.StartUp;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using UtiFramework;
using DorsaRel.Converters;
using DorsaRel.Properties;

namespace DorsaRel.ViewModels
{
    public class StartUpMgrViewModel : ViewModelBase
    {
        /// <summary>
        /// checkstates acts only on applying, restoring and deleting; any other state falls through
        /// its switch.
        /// </summary>
        public enum states { idle, applying, restoring, deleting, restoringDefault };

        private  states startupstates;

        /// <summary>
        /// Read-only with no notification; only the command methods and checkstates change the
        /// field.
        /// </summary>
        public states Startupstates
        {
            get
            {
                return startupstates;
            }
        }

        /// <summary>
        /// Replaced wholesale on every reload, so bindings must follow this property rather than
        /// hold on to the old collection.
        /// </summary>
        public ObservableCollection<StartUpApp> EnabledApplications
        {
            get
            {
                return enabledApplications;
            }
            set
            {
                enabledApplications = value;
                NotifyPropertyChanged("EnabledApplications");

            }
        }

        public ObservableCollection<StartUpApp> DisabledApplications
        {
            get
            {
                return disabledApplications;
            }
            set
            {
                disabledApplications = value;
                NotifyPropertyChanged("DisabledApplications");

            }
        }

        private String deletetooltip;

        /// <summary>
        /// Loaded from the resource strings once, in the constructor.
        /// </summary>
        public String Deletetooltip
        {
            get
            {
                return deletetooltip;
            }

           
        }

        private SimpleCommand applycommand;
        private SimpleCommand restorecommand;
        private SimpleCommand deletecommand;
        private SimpleCommand defaultcommand;

        /// <summary>
        /// Source of both lists. Each reload asks it again, so after an operation the lists show
        /// its current state.
        /// </summary>
        private StartUpManager statupmgr = new StartUpManager();

        private RegCoreLib.RegistryHelper reghlper = new RegCoreLib.RegistryHelper(); 

        public SimpleCommand Applycommand
        {
            get
            {
                return applycommand;
            }
        }

        public SimpleCommand Restorecommand
        {
            get
            {
                return restorecommand;
            }
        }

        public SimpleCommand Deletecommand
        {
            get
            {
                return deletecommand;
            }
        }

        public SimpleCommand Defaultcommand
        {
            get
            {
                return defaultcommand;
            }
        }

        private ObservableCollection<StartUpApp> enabledApplications = new ObservableCollection<StartUpApp>();
        private ObservableCollection<StartUpApp> disabledApplications = new ObservableCollection<StartUpApp>();
        

        /// <summary>
        /// Commands are created before the lists load, so a failed load shows a message box while
        /// the view model is still being built. The state is set to idle last.
        /// </summary>
        public StartUpMgrViewModel()
        {
            applycommand = new SimpleCommand() { CanExecuteDelegate = x => true, ExecuteDelegate = x => ExecuteApplycommand() };
            restorecommand = new SimpleCommand() { CanExecuteDelegate = x => true, ExecuteDelegate = x => ExecuteRestorecommand() };
            deletecommand = new SimpleCommand() { CanExecuteDelegate = x => true, ExecuteDelegate = x => ExecuteDeletecommand() };
            defaultcommand = new SimpleCommand() { CanExecuteDelegate = x => true, ExecuteDelegate = x => ExecuteDefaultcommand() };
      
            createLeftpanel();
            createRightpanel();

            deletetooltip = Resources.ResourceManager.GetString("stup_delete_tooltip");

            this.startupstates = states.idle;
        }

        private void ExecuteDefaultcommand()
        {
          
        }

        /// <summary>
        /// Deletion needs the user's OK. Cancel leaves the state idle and changes nothing.
        /// </summary>
        private void ExecuteDeletecommand()
        {
      
            if (startupstates != states.idle)
            {
                System.Windows.MessageBox.Show("System is busy. Please wait..");
                return;
            }
            if(System.Windows.MessageBox.Show("Are you sure you want to delete?","GarbeZo", System.Windows.MessageBoxButton.OKCancel) == System.Windows.MessageBoxResult.OK)
            {
                startupstates = states.deleting;
                checkstates();
            }
            
        }

        private void ExecuteApplycommand()
        {
            if (startupstates != states.idle)
            {
                System.Windows.MessageBox.Show("System is busy. Please wait..");
                return;
            }
            
            startupstates = states.applying;
            checkstates();
        }

        private void ExecuteRestorecommand()
        {
            if (startupstates != states.idle)
            {
                System.Windows.MessageBox.Show("System is busy. Please wait..");
                return;
            }
            
            startupstates = states.restoring;
            checkstates();
        }

        private void createLeftpanel()
        {
            try
            {
                // The old collection is emptied before a new one replaces it, so anything still
                // bound to it sees it empty. If GetEnabledList throws, the list stays empty and
                // the error is shown.
                enabledApplications.Clear();
                
                // The converter wraps the manager's list in a new observable collection, and the
                // setter raises the notification.
                EnabledApplications = Converter.ToObservableCollection<StartUpApp>(statupmgr.GetEnabledList());
          
            }
            catch (Exception e)
            {
                System.Windows.MessageBox.Show(e.Message);
            }
        }

        private void createRightpanel()
        {
            try
            {
                // Same pattern as the left panel. A failed GetDisabledList leaves the right list
                // empty and shows the error.
                disabledApplications.Clear();

                DisabledApplications = Converter.ToObservableCollection<StartUpApp>(statupmgr.GetDisabledList());
        
            }
            catch (Exception e)
            {
                System.Windows.MessageBox.Show(e.Message);
            }
        }

        /// <summary>
        /// Works on the collections bound at that moment, so the Selected flags set in the view are
        /// the ones read here.
        /// </summary>
        private void checkstates()
        {
            switch(startupstates)
            {
                case states.applying:
                    //apply
                    
                    //get the checked ones from the left panel

                    foreach (StartUpApp app in enabledApplications)
                    {
                        // Only entries ticked in the left panel are disabled. With three enabled
                        // entries of which two are selected, disable runs twice.
                        if (app.Selected)
                        {
                            try
                            {
                                app.disable();
                            }
                            catch (Exception e)
                            {
                                // A failing entry is logged and the loop goes on, so one bad entry
                                // does not stop the others.
                                Console.WriteLine(e.Message);
                            }
                            
                        }
                    }

                    // Both panels are reloaded because a disabled entry moves from the left list
                    // to the right one.
                    createLeftpanel();
                    createRightpanel();
                    startupstates = states.idle;
                    break;

                // Mirror of applying: selected entries in the right panel are enabled and appear
                // in the left list after the reload.
                case states.restoring:
                    //restore

                    foreach (StartUpApp app in disabledApplications)
                    {
                        if (app.Selected)
                        {
                            try
                            {
                                app.enable();
                            }
                            catch (Exception e)
                            {
                                Console.WriteLine(e.Message);
                            }
                        }
                    }
                    createLeftpanel();
                    createRightpanel();
                    startupstates = states.idle;
                    break;

                // Delete acts only on the enabled list; selections in the disabled panel are
                // ignored.
                case states.deleting:
                    //delete

                    foreach (StartUpApp app in enabledApplications)
                    {
                        if (app.Selected)
                        {
                            try
                            {
                                app.delete();

                            }
                            catch (Exception e)
                            {
                                Console.WriteLine(e.Message);
                            }
                        }
                    }

                    createLeftpanel();
                    createRightpanel();
                    startupstates = states.idle;
                    break;

            }
        }

    }
}
