using System.Collections.Generic;

namespace RegCoreLib.Tweak
{
	public class GeneralTweakerFactory: AbstractTweakerFactory
	{
		/// <summary>
		/// Returns a new list on each call, filled by CreateOrdinaryTweakList.
		/// </summary>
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
		}
		
	}
}
