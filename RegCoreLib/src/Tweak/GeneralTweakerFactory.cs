/*
 * Builds the general tweak list. CreateTweakList starts an empty list and has
 * CreateOrdinaryTweakList fill it. Because the helper appends to any list it is given, subclasses
 * can reuse it for their own lists.
 */
using System.Collections.Generic;

namespace RegCoreLib.Tweak
{
	public class GeneralTweakerFactory: AbstractTweakerFactory
	{
		public override List<TweakItem> CreateTweakList()
		{
			List<TweakItem> ret = new List<TweakItem>();
			
			/* create basic tweaking list */
			CreateOrdinaryTweakList(ret);
			
			return ret;
		}
		

		
		/// create the ordinary tweak list with quicker task    
		protected void CreateOrdinaryTweakList(List<TweakItem> items)
		{
			// Sets HideFileExt to 0 under Explorer\Advanced; ResetTweak writes 1 back.
			items.Add(new RegCurrentUserTweakItem
			{
				Description = "Show extensions of known file types",
				TweakKey = @"Software\Microsoft\Windows\CurrentVersion\Explorer\Advanced",
				TweakValueName = "HideFileExt", TweakValue = 0, ResetValue = 1
			});
			// This create item makes the Explorer subkey under Policies if it is missing, then
			// writes NoDriveTypeAutoRun. ResetTweak writes 145 back.
			items.Add(new RegCurrentUserCreateTweakItem
			{
				Description = "Turn off AutoRun on all drives",
				TweakKey = @"Software\Microsoft\Windows\CurrentVersion\Policies", SubKey = "Explorer",
				TweakValueName = "NoDriveTypeAutoRun", TweakValue = 255, ResetValue = 145
			});
		}
		
	}
}
