/*
 * View model for a single bindable Percentage string that raises a change notification every time
 * it is set, even when the value is unchanged.
 */
using UtiFramework;
using System.Windows;
using System.Xml.Serialization;
using RegCoreLib.Utility;
using DorsaRel.Models;
using RegCoreLib.Tweak;
using DorsaRel.Util;
using DorsaRel.Windows;
using DorsaRel.Views;
using DorsaRel.Services;

namespace DorsaRel.ViewModels
{
    public class FreezeViewModel:ViewModelBase
    {



        private string _Percentage;
        public string Percentage
        {
            get
            {
                return _Percentage ;
            }
            set
            {
                // The value is stored before the notification, so bound controls that read
                // Percentage when the event fires see the new text.
                this._Percentage = value;
                NotifyPropertyChanged("Percentage");

            }
        }

        

        public FreezeViewModel()
        {
          
        }

       
    }
}
