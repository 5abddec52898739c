/*
 * Job that switches the window to the cleaner view and starts a scan there. It broadcasts a
 * ChangeViewMessage naming "cleaner", then fetches the view model registered under that name,
 * casts it to CleanerViewModel and calls AutoScan.
 */
using System;
using UtiFramework;
using DorsaRel.ViewModels;
using DorsaRel.Services;

// Job Model for Scanning

namespace DorsaRel.Models
{
    public class CleanerJobModel : AbstractJobModel
    {
        public CleanerJobModel()
        {
            Iconsrc = "/GarbeZo;component/Images/Window Search.png";
        }

        public override void Action()
        {
            // Any failure, including a failed cast of the fetched view model, is only written to
            // the console.
            try
            {
                // Call the Change view method
                ChangeView();
                // Get the view instance
                CleanerViewModel cleaner = (CleanerViewModel)ViewModelFactory.GetViewModel("cleaner");
                // Execute autoscan
                cleaner.AutoScan();
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }

        public override void ChangeView()
        {
            ViewModelBase.Mediator.NotifyColleagues<string>("ChangeViewMessage", "cleaner");
        }
    }
}
