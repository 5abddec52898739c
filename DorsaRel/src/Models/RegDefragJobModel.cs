/*
 * Job entry that, when performed, sends a ChangeViewMessage carrying "defrag" through the shared
 * Mediator. It then starts analysis on the view model the factory returns for that key.
 */
using System;

using DorsaRel.ViewModels;
using DorsaRel.Services;

namespace DorsaRel.Models
{
    public class RegDefragJobModel : AbstractJobModel
    {
        public RegDefragJobModel()
        {
            Iconsrc = "/GarbeZo;component/Images/Folder 1 Windows.png";
        }
        public override void Action()
        {
            try
            {
                
                // The view change is sent before the analysis starts. Any exception, including a
                // failed cast if the factory returns another type, is only written to the console.
                ChangeView();
                RegCompactViewModel vModel = (RegCompactViewModel)ViewModelFactory.GetViewModel("defrag");
                vModel.analyzeCmdExecute();
                
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
            }
        }

        public override void ChangeView()
        {
            UtiFramework.ViewModelBase .Mediator.NotifyColleagues<string>("ChangeViewMessage","defrag");
        }
    }
}
