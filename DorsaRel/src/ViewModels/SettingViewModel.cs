/*
 * View model for the settings screen that adds no members or behaviour beyond ViewModelBase; its
 * constructor does nothing.
 */
using UtiFramework;
using RegCoreLib.Tweak;
using System.Windows.Controls;
using System.Xml.Serialization;
using RegCoreLib.Utility;
using DorsaRel.Views;
using DorsaRel.Models;
using DorsaRel.Util;
using DorsaRel.Properties;

namespace DorsaRel.ViewModels
{
    public class SettingViewModel:ViewModelBase
    {
        public SettingViewModel()
        {
          



        }

       


       

    }
}
