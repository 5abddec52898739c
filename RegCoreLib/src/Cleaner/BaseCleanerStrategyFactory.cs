/*
 * Maps a CleanerStrategyConstant value to a new, labelled cleaner strategy object. GetInstance
 * gives callers one shared factory. createStrategy walks an if/else chain, comparing the argument
 * with each constant in turn, builds the matching strategy subclass, and sets its Type, its
 * ApplicationName (a group label such as "FireFox" or "System") and its StrategyName. The factory
 * keeps no state between calls apart from the singleton, so each returned strategy and its scan
 * results belong to the caller.
 */
using System;

namespace RegCoreLib.Cleaner
{
	/// <summary>
	/// This is BaseCleanerStrategyFactory <br/>
	/// It implements upon Factory pattern
	/// </summary>
	public class BaseCleanerStrategyFactory
	{
		/// <summary>
		/// Created lazily and stays null until the first GetInstance call.
		/// </summary>
		private static BaseCleanerStrategyFactory instance;

		/// <summary>
		/// private constructor <br/>
		/// </summary>
		private BaseCleanerStrategyFactory(){}

		/// <summary>
		/// static method GetInstance() <br/>
		/// </summary>
		public static BaseCleanerStrategyFactory GetInstance() { 
			// The first call builds the factory; every later call returns that same object.
			if(instance==null)
				instance = new BaseCleanerStrategyFactory();
			return instance;
		}

		/// <summary>
		/// createStrategy <br/>
		/// </summary>
		public BaseCleanerStrategy createStrategy(Enum strategyType) { 
			// Stays null when strategyType matches none of the constants below, so an unknown
			// value returns null and callers must check for it.
			BaseCleanerStrategy strategyImplementer = null;
			
			// Enum.Equals is true only for the same enum type and the same value, so an equal
			// number from another enum never matches. A null strategyType throws at this call.
			// Branches are tested top to bottom and the first match wins.
			if (strategyType.Equals(CleanerStrategyConstant.FPCookie)){
				strategyImplementer = new FPCookieCleanerStrategy();
				// Type records which constant built the object. Branches that assign the constant
				// instead of strategyType store the same value, because Equals has just matched
				// it.
				strategyImplementer.Type = strategyType;
				// Several types share one ApplicationName. Flash Player cookies here and Windows
				// Media Player history further down both fall under "Multimedia Player".
				strategyImplementer.ApplicationName = "Multimedia Player";
				// StrategyName names the item within its application group.
				strategyImplementer.StrategyName = "Flash Player";
			}
			else if (strategyType.Equals(CleanerStrategyConstant.FX_Cookie)){
				strategyImplementer = new FXCookieCleanerStrategy();
				strategyImplementer.Type = strategyType;
				strategyImplementer.ApplicationName = "FireFox";
				strategyImplementer.StrategyName =  "Cookie";
			}
			else if (strategyType.Equals(CleanerStrategyConstant.FX_Cache)){
				strategyImplementer = new FXCacheCleanerStrategy();
				strategyImplementer.Type = CleanerStrategyConstant.FX_Cache;
				strategyImplementer.ApplicationName = "FireFox";
				strategyImplementer.StrategyName = "Cache";
			}
			else if (strategyType.Equals(CleanerStrategyConstant.FX_Download)){
				strategyImplementer = new FXDownloadCleanerStrategy();
				strategyImplementer.Type = CleanerStrategyConstant.FX_Download;
				strategyImplementer.ApplicationName = "FireFox";
				strategyImplementer.StrategyName = "Download"; 
			}
			else if (strategyType.Equals(CleanerStrategyConstant.FX_History)){
				strategyImplementer = new FXHistoryCleanerStrategy();
				strategyImplementer.Type = strategyType;
				strategyImplementer.ApplicationName = "FireFox";
				strategyImplementer.StrategyName="History";
			}
			else if (strategyType.Equals(CleanerStrategyConstant.GC_Cookie)){
				strategyImplementer =new GCCookieCleanerStrategy();
				strategyImplementer.Type = CleanerStrategyConstant.GC_Cookie;
				strategyImplementer.ApplicationName = "Google Chrome";
				strategyImplementer.StrategyName ="Cookie";
			}
			else if (strategyType.Equals(CleanerStrategyConstant.GC_Cache)){
				strategyImplementer = new GCCacheCleanerStrategy();
				strategyImplementer.Type = CleanerStrategyConstant.GC_Cache;
				strategyImplementer.ApplicationName ="Google Chrome";
				strategyImplementer.StrategyName = "Cache";
			}
			else if (strategyType.Equals(CleanerStrategyConstant.GC_Download)){
				strategyImplementer = new GCDownloadCleanerStrategy();
				strategyImplementer.Type = CleanerStrategyConstant.GC_Download;
				strategyImplementer.ApplicationName = "Google Chrome";
				strategyImplementer.StrategyName = "Download";
			}
			else if (strategyType.Equals(CleanerStrategyConstant.GC_History)){
				strategyImplementer = new GCHistoryCleanerStrategy();
				strategyImplementer.Type = strategyType;
				strategyImplementer.ApplicationName = "Google Chrome";
				strategyImplementer.StrategyName = "History";
			}
			else if (strategyType.Equals(CleanerStrategyConstant.QT_Download)){
				// QuickTime and Real Player each have a single strategy here, so their group holds
				// one item.
				strategyImplementer = new QTDownloadCleanerStrategy();
				strategyImplementer.Type = strategyType;
				strategyImplementer.ApplicationName = "Quick Time";
				strategyImplementer.StrategyName ="Download";
			}
			else if (strategyType.Equals(CleanerStrategyConstant.RP_Cookie)){
				strategyImplementer = new RPCookieCleanerStrategy();
				strategyImplementer.Type = strategyType;
				strategyImplementer.ApplicationName = "Real Player";
				strategyImplementer.StrategyName="Cookie";
			}
			else if (strategyType.Equals(CleanerStrategyConstant.Safari_History)){
				strategyImplementer =new SafariHistoryCleanerStrategy();
				strategyImplementer.Type = CleanerStrategyConstant.Safari_History;
				strategyImplementer.ApplicationName = "Safari";
				strategyImplementer.StrategyName="History";
			}
			else if (strategyType.Equals(CleanerStrategyConstant.Safari_Cookie)){
				strategyImplementer = new SafariCookieCleanerStrategy();
				strategyImplementer.Type = CleanerStrategyConstant.Safari_Cookie;
				strategyImplementer.ApplicationName = "Safari";
				strategyImplementer.StrategyName = "Cookie";
			}
			else if (strategyType.Equals(CleanerStrategyConstant.Safari_FormInformation)){
				strategyImplementer = new SafariFormCleanerStrategy();
				strategyImplementer.Type = strategyType;
				strategyImplementer.ApplicationName="Safari";
				strategyImplementer.StrategyName = "Form Information";
			}
			else if (strategyType.Equals(CleanerStrategyConstant.Skype_Data)){
				strategyImplementer = new SkypeDataCleanerStrategy();
				strategyImplementer.Type = strategyType;
				strategyImplementer.ApplicationName = "Internet and Chart";
				strategyImplementer.StrategyName = "Skype";
			}
			else if (strategyType.Equals(CleanerStrategyConstant.WM_History)){
				// The application name goes into StrategyName so that this entry joins the Flash
				// Player one under "Multimedia Player".
				strategyImplementer = new WMHistoryCleanerStrategy();
				strategyImplementer.Type = strategyType;
				strategyImplementer.ApplicationName = "Multimedia Player";
				strategyImplementer.StrategyName ="Windows Media Player";
			}
			else if(strategyType.Equals(CleanerStrategyConstant.IE_Cache)){
				strategyImplementer = new IECacheCleanerStrategy();
				strategyImplementer.Type=strategyType;
				strategyImplementer.ApplicationName = "Internet Explorer";
				strategyImplementer.StrategyName = "Cache";
			}
			else if (strategyType.Equals(CleanerStrategyConstant.IE_History))
			{
				strategyImplementer = new IEHistoryCleanerStrategy();
				strategyImplementer.Type = strategyType;
				strategyImplementer.ApplicationName = "Internet Explorer";
				strategyImplementer.StrategyName = "History";
			}
			else if (strategyType.Equals(CleanerStrategyConstant.IE_Cookie))
			{
				strategyImplementer = new IECookieCleanerStrategy();
				strategyImplementer.Type = strategyType;
				strategyImplementer.ApplicationName = "Internet Explorer";
				strategyImplementer.StrategyName = "Cookie";
			}
			else if (strategyType.Equals(CleanerStrategyConstant.IE_IndexDat))
			{
				strategyImplementer = new IEIndexDatCleanerStrategy();
				strategyImplementer.Type = strategyType;
				strategyImplementer.ApplicationName = "Internet Explorer";
				strategyImplementer.StrategyName = "Index dat";
			}
			else if (strategyType.Equals(CleanerStrategyConstant.IE_TypeURL))
			{
				strategyImplementer = new IETypeURLCleanerStrategy();
				strategyImplementer.Type = strategyType;
				strategyImplementer.ApplicationName = "Internet Explorer";
				strategyImplementer.StrategyName = "Type URL";
			}
			else if (strategyType.Equals(CleanerStrategyConstant.Recent)) {
				strategyImplementer = new RecentFileCleanerStrategy();
				strategyImplementer.Type = strategyType;
				strategyImplementer.ApplicationName = "System";
				strategyImplementer.StrategyName = "Recent Files";
			}
			else if (strategyType.Equals(CleanerStrategyConstant.Recycle_Bin)) {
				strategyImplementer = new RecycleBinCleanerStrategy();
				strategyImplementer.Type = strategyType;
				strategyImplementer.ApplicationName = "System";
				strategyImplementer.StrategyName = "Recycle Bin";
			}
			else if (strategyType.Equals(CleanerStrategyConstant.User_Temp)) {
				strategyImplementer = new UserTempFileCleanerStrategy();
				strategyImplementer.Type = strategyType;
				strategyImplementer.ApplicationName = "System";
				strategyImplementer.StrategyName = "User Temp. Files";
			}
			else if (strategyType.Equals(CleanerStrategyConstant.Windows_Temp)) {
				strategyImplementer = new WindowTempFileCleanerStrategy();
				strategyImplementer.Type = strategyType;
				strategyImplementer.ApplicationName = "System";
				strategyImplementer.StrategyName = "Windows Temp. Files";
			}
			else if (strategyType.Equals(CleanerStrategyConstant.Windows_Log)) {
				strategyImplementer = new WindowLogFileCleanerStrategy();
				strategyImplementer.Type = strategyType;
				strategyImplementer.ApplicationName = "System";
				strategyImplementer.StrategyName = "Windows Log Files";
			}
			else if (strategyType.Equals(CleanerStrategyConstant.Exp_MRU)) {
				strategyImplementer = new ExpStreamMRUCleanerStrategy();
				strategyImplementer.Type = strategyType;
				strategyImplementer.ApplicationName = "Explorer Registry Entries";
				strategyImplementer.StrategyName = "Stream MRU";
			}
			else if (strategyType.Equals(CleanerStrategyConstant.Exp_Open_Saved_Location)) {
				strategyImplementer = new ExpOpenSavedLocationCleanerStrategy();
				strategyImplementer.Type = strategyType;
				strategyImplementer.ApplicationName = "Explorer Registry Entries";
				strategyImplementer.StrategyName = "Open Saved Location";
			}
			else if (strategyType.Equals(CleanerStrategyConstant.Exp_Run_History)) {
				strategyImplementer = new ExpRunHistoryCleanerStrategy();
				strategyImplementer.Type = strategyType;
				strategyImplementer.ApplicationName = "Explorer Registry Entries";
				strategyImplementer.StrategyName = "Run History";
			}
			else if (strategyType.Equals(CleanerStrategyConstant.Exp_Search)) {
				strategyImplementer = new ExpSearchCleanerStrategy();
				strategyImplementer.Type = strategyType;
				strategyImplementer.ApplicationName = "Explorer Registry Entries";
				strategyImplementer.StrategyName = "Search History";
			}
			else if (strategyType.Equals(CleanerStrategyConstant.Exp_Visited_Location)) {
				strategyImplementer = new ExpVisitedLocationCleanerStrategy();
				strategyImplementer.Type = strategyType;
				strategyImplementer.ApplicationName = "Explorer Registry Entries";
				strategyImplementer.StrategyName = "Visited Location";
			}


			
			// Each call returns a new object, so two calls with the same type never share scan
			// results.
			return strategyImplementer;
		}

	}
}
