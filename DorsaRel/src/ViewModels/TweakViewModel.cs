/*
 * Builds the tweak list for the running Windows version. Items come from the XP tweaker or from
 * the Vista tweaker, chosen by the OS description. Each item is wrapped in a TweakModel that keeps
 * the item and copies its Demo value. The list is filled once, in the constructor.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UtiFramework;
using RegCoreLib.Tweak;
using System.Windows.Controls;
using System.Collections.ObjectModel;
using DorsaRel.Models;
using System.Windows;
using RegCoreLib.Utility;
using DorsaRel.Util;
using DorsaRel.Windows;
using DorsaRel.Views;
using DorsaRel.ViewModels;

namespace DorsaRel.ViewModels
{
    public class TweakViewModel :ViewModelBase
    {

        


        private ObservableCollection<TweakModel> tweakItems = new ObservableCollection<TweakModel>();
        public ObservableCollection<TweakModel> TweakItems
        {
            get { return tweakItems; }

        }
      

        public TweakViewModel()
        {
                       
                TweakModel tweakModel;

                // The check is a substring match on the OS description, tested for XP first. A
                // description containing none of XP, Vista or 7 leaves TweakItems empty. The 7
                // test also matches a 7 anywhere in the text.
                if (OSUtility.getOSInfo().Contains("XP"))
                {
                    List<TweakItem> xpList = TweakManager.CreateXPTweaker().TweakItemList;
                    foreach (TweakItem xp in xpList)
                    {
                        // Demo is read once here, so a later reassignment of the item's Demo does
                        // not update the model.
                        tweakModel = new TweakModel();
                        tweakModel.Item = xp;
                        tweakModel.Demo = xp.Demo;
                        tweakItems.Add(tweakModel);
                    }
                }
                else if (OSUtility.getOSInfo().Contains("Vista") || OSUtility.getOSInfo().Contains("7"))
                {
                    // Vista and 7 share one tweaker and therefore one item list.
                    List<TweakItem> vistaList = TweakManager.CreateVistaTweaker().TweakItemList;
                    foreach (TweakItem vista in vistaList)
                    {
                        tweakModel = new TweakModel();
                        tweakModel.Item = vista;
                        tweakModel.Demo = vista.Demo;
                        tweakItems.Add(tweakModel);
                    }

                }
        }

              
  

    }
}
