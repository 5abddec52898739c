/*
 * Backs a two-path comparison screen. Running the Compare command passes both paths to
 * FileMatchingManager with MD5 matching and replaces Result, whose setter raises a change
 * notification for the bound view.
 */
using System;
using UtiFramework;
using DorsaRel.Models;
using System.Windows.Forms;
using RegCoreLib.Cleaner;
using RegCoreLib;
using RegCoreLib.Match;
using System.Windows.Threading;

namespace DorsaRel.ViewModels
{
    /// <summary>
    /// File comparator screen: Compare tells whether the files at the two paths have the same
    /// content (MD5) and puts the answer in Result.
    /// </summary>
    public class FileCompareViewModel : ViewModelBase
    {
        private string firstPath;
        private string secondPath;
        /// <summary>
        /// Starts as an empty model, so bindings have an object to read before the first
        /// comparison.
        /// </summary>
        private FileCompareModel result = new FileCompareModel();
        private SimpleCommand compare;

        public FileCompareViewModel()
        {
            // CanExecute always returns true, so the command can run with empty or null paths. In
            // that case, whatever isTwoFileMatch does with them decides the outcome.
            compare = new SimpleCommand() { CanExecuteDelegate = x => true, ExecuteDelegate = x => ExecuteCompare() };
        }

        public string FirstPath
        {
            get { return firstPath; }
            set { firstPath = value; NotifyPropertyChanged("FirstPath"); }
        }

        public string SecondPath
        {
            get { return secondPath; }
            set { secondPath = value; NotifyPropertyChanged("SecondPath"); }
        }

        public FileCompareModel Result
        {
            get { return result; }
            set { result = value; NotifyPropertyChanged("Result"); }
        }

        public SimpleCommand Compare
        {
            get { return compare; }
        }

        private void ExecuteCompare()
        {
            try
            {
                bool matched = FileMatchingManager.GetInstance().isTwoFileMatch(FirstPath, SecondPath, FileMatchingType.FileMatching.MD5);
                // A new model is assigned rather than the old one being mutated, so the Result
                // setter fires and the view refreshes.
                Result = new FileCompareModel("Compared", matched ? "The files match." : "The files differ.");
            }
            catch (Exception e)
            {
                // Any exception puts its message in the first field and leaves the second empty,
                // so the screen shows the error instead of a match verdict.
                Result = new FileCompareModel(e.Message, "");
            }
        }
    }
}
