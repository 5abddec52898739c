/*
 * Turns a software name into the ordered list of cleaner strategies for it, and builds the lists
 * of names a caller can offer for cleaning. The name lists come from the true/false installation
 * flags held by the InstallationChecker singleton. The application list also appends three fixed
 * entries whatever the flags say. GetStrategies matches a name against the SoftwareConstants
 * values and hands it to one builder. Each builder asks the BaseCleanerStrategyFactory singleton
 * for strategies in a fixed order and returns a new list, so callers never share a list.
 */
using RegCoreLib.Utility;
using System;
using System.Collections.Generic;

namespace RegCoreLib.Cleaner
{
    public class CleanerManager
    {
        /// <summary>
        /// Created on the first GetInstance call and reused by every later call.
        /// </summary>
        private static CleanerManager instance;

        /// <summary>
        /// Returns the shared manager, creating it on first use. The class declares no constructor,
        /// so the compiler-supplied public one still lets other code build separate managers; only
        /// this accessor hands out the shared one.
        /// </summary>
        public static CleanerManager GetInstance()
        {
            if (instance == null)
                instance = new CleanerManager();
            return instance;
        }

        /// <summary>
        /// Get software cleaner list
        /// </summary>
        public List<string> GetCleanableApplication()
        {
            // Keeps every flag key whose value is true, in the dictionary's enumeration order,
            // then appends IE, EXPLORER_REGISTRY and SYSTEM. The result therefore has at least
            // three entries even when nothing is detected. Example: flags FIREFOX=true and
            // SKYPE=false give FIREFOX, IE, EXPLORER_REGISTRY, SYSTEM.
            List<string> cleaner = new List<string>();

            foreach (string key in InstallationChecker.GetInstance().InstallationInfo.Keys)
            {
                // The dictionary is fetched again through GetInstance for each key, and a key
                // whose flag is false is left out.
                if (InstallationChecker.GetInstance().InstallationInfo[key])
                {
                    // Each accepted name is also echoed to the console.
                    Console.WriteLine(key);
                    cleaner.Add(key);
                }
            }

            // These three are added without consulting the flags and after the detected names, so
            // if the dictionary itself held one of them as true, that name would appear twice.
            cleaner.Add(SoftwareConstants.IE);
            cleaner.Add(SoftwareConstants.EXPLORER_REGISTRY);
            cleaner.Add(SoftwareConstants.SYSTEM);
            return cleaner;
        }


        public List<string> GetCleanableSystem()
        {
            // Uses the same flag filter as GetCleanableApplication but adds no fixed entries, so
            // it returns an empty list when no flag is true.
            List<string> cleaner = new List<string>();

            foreach (string key in InstallationChecker.GetInstance().InstallationInfo.Keys)
            {
                if (InstallationChecker.GetInstance().InstallationInfo[key])
                {
                    Console.WriteLine(key);
                    cleaner.Add(key);
                }
            }
            return cleaner;
        }

        /// <summary>
        /// Create strategies matchs the input String
        /// </summary>
        public List<BaseCleanerStrategy> GetStrategies(String softwareConstant)
        {
            // Returned only when no branch matches, so an unknown name, or null, gives an empty
            // list rather than an exception.
            List<BaseCleanerStrategy> strategies = new List<BaseCleanerStrategy>();

            // string.Equals compares ordinally and is case-sensitive, so the input must match the
            // constant exactly. Each match returns the builder's own new list, not this one.
            if (SoftwareConstants.FIREFOX.Equals(softwareConstant))
            {
                return CreateFireFoxStrategies();
            }
            else if (SoftwareConstants.GOOGLE_CHROME.Equals(softwareConstant))
            {
                return CreateGCStrategies();
            }
            else if (SoftwareConstants.SAFARI.Equals(softwareConstant))
            {
                return CreateSafariStrategies();
            }
            else if (SoftwareConstants.FLASH_PLAYER.Equals(softwareConstant))
            {
                return CreateFPStrategies();
            }
            else if (SoftwareConstants.SKYPE.Equals(softwareConstant))
            {
                return CreateSkypeStrategies();
            }
            else if (SoftwareConstants.IE.Equals(softwareConstant))
            {
                return CreateIEStrategies();
            }
            else if (SoftwareConstants.SYSTEM.Equals(softwareConstant))
            {
                return CreateSystemStrategies();
            }
            else if (SoftwareConstants.EXPLORER_REGISTRY.Equals(softwareConstant))
            {
                return CreateExporerRegistryStrategies();
            }
            else if (SoftwareConstants.REAL_PALYER.Equals(softwareConstant))
            {
                return CreateRPStrategies();
            }
            else if (SoftwareConstants.QUICK_TIME.Equals(softwareConstant))
            {
                return CreateQTStrategies();
            }

            return strategies;
        }
        /// <summary>
        /// Create Strategies of Real Player
        /// </summary>
        public List<BaseCleanerStrategy> CreateRPStrategies()
        {
            // Real Player gets a single strategy, RP_Cookie.
            List<BaseCleanerStrategy> strategies = new List<BaseCleanerStrategy>();

            BaseCleanerStrategy cleaner = BaseCleanerStrategyFactory.GetInstance().createStrategy(CleanerStrategyConstant.RP_Cookie);
            strategies.Add(cleaner);

            return strategies;
        }

        /// <summary>
        /// Create Strategies of Quick Time Player
        /// </summary>
        public List<BaseCleanerStrategy> CreateQTStrategies()
        {
            // QuickTime gets a single strategy, QT_Download.
            List<BaseCleanerStrategy> strategies = new List<BaseCleanerStrategy>();

            BaseCleanerStrategy cleaner = BaseCleanerStrategyFactory.GetInstance().createStrategy(CleanerStrategyConstant.QT_Download);
            strategies.Add(cleaner);

            return strategies;
        }
        /// <summary>
        /// Create Strategies of FireFox
        /// </summary>
        public List<BaseCleanerStrategy> CreateFireFoxStrategies()
        {
            // Firefox gets four strategies: cache, cookie, download, history. The list keeps the
            // order in which the factory was asked, and whatever the factory returns is added
            // without any check.
            List<BaseCleanerStrategy> strategies = new List<BaseCleanerStrategy>();

            BaseCleanerStrategy cleaner = BaseCleanerStrategyFactory.GetInstance().createStrategy(CleanerStrategyConstant.FX_Cache);
            strategies.Add(cleaner);
            cleaner = BaseCleanerStrategyFactory.GetInstance().createStrategy(CleanerStrategyConstant.FX_Cookie);
            strategies.Add(cleaner);
            cleaner = BaseCleanerStrategyFactory.GetInstance().createStrategy(CleanerStrategyConstant.FX_Download);
            strategies.Add(cleaner);
            cleaner = BaseCleanerStrategyFactory.GetInstance().createStrategy(CleanerStrategyConstant.FX_History);
            strategies.Add(cleaner);

            return strategies;
        }

        /// <summary>
        /// Create Strategies of Google chrome
        /// </summary>
        public List<BaseCleanerStrategy> CreateGCStrategies()
        {
            // Chrome gets the same four kinds as Firefox, in the same order: cache, cookie,
            // download, history.
            List<BaseCleanerStrategy> strategies = new List<BaseCleanerStrategy>();

            BaseCleanerStrategy cleaner = BaseCleanerStrategyFactory.GetInstance().createStrategy(CleanerStrategyConstant.GC_Cache);
            strategies.Add(cleaner);
            cleaner = BaseCleanerStrategyFactory.GetInstance().createStrategy(CleanerStrategyConstant.GC_Cookie);
            strategies.Add(cleaner);
            cleaner = BaseCleanerStrategyFactory.GetInstance().createStrategy(CleanerStrategyConstant.GC_Download);
            strategies.Add(cleaner);
            cleaner = BaseCleanerStrategyFactory.GetInstance().createStrategy(CleanerStrategyConstant.GC_History);
            strategies.Add(cleaner);

            return strategies;
        }

        /// <summary>
        /// Create Strategies of Flash Player
        /// </summary>
        public List<BaseCleanerStrategy> CreateFPStrategies()
        {
            // Flash Player gets a single strategy, FPCookie.
            List<BaseCleanerStrategy> strategies = new List<BaseCleanerStrategy>();
            BaseCleanerStrategy cleaner = BaseCleanerStrategyFactory.GetInstance().createStrategy(CleanerStrategyConstant.FPCookie);
            strategies.Add(cleaner);

            return strategies;
        }
        /// <summary>
        /// Create Strategies of Safari
        /// </summary>
        public List<BaseCleanerStrategy> CreateSafariStrategies()
        {
            // Safari gets three strategies in order: Safari_Cookie, Safari_FormInformation,
            // Safari_History.
            List<BaseCleanerStrategy> strategies = new List<BaseCleanerStrategy>();

            BaseCleanerStrategy cleaner = BaseCleanerStrategyFactory.GetInstance()
                                                                    .createStrategy(CleanerStrategyConstant.Safari_Cookie);
            strategies.Add(cleaner);
            cleaner = BaseCleanerStrategyFactory.GetInstance().createStrategy(CleanerStrategyConstant.Safari_FormInformation);
            strategies.Add(cleaner);
            cleaner = BaseCleanerStrategyFactory.GetInstance().createStrategy(CleanerStrategyConstant.Safari_History);
            strategies.Add(cleaner);

            return strategies;
        }

        /// <summary>
        /// Create Strategies of IE
        /// </summary>
        public List<BaseCleanerStrategy> CreateIEStrategies()
        {
            // IE gets five strategies in order: IE_Cookie, IE_Cache, IE_History, IE_IndexDat,
            // IE_TypeURL.
            List<BaseCleanerStrategy> strategies = new List<BaseCleanerStrategy>();

            BaseCleanerStrategy cleaner = BaseCleanerStrategyFactory.GetInstance().createStrategy(CleanerStrategyConstant.IE_Cookie);
            strategies.Add(cleaner);
            cleaner = BaseCleanerStrategyFactory.GetInstance().createStrategy(CleanerStrategyConstant.IE_Cache);
            strategies.Add(cleaner);
            cleaner = BaseCleanerStrategyFactory.GetInstance().createStrategy(CleanerStrategyConstant.IE_History);
            strategies.Add(cleaner);
            cleaner = BaseCleanerStrategyFactory.GetInstance().createStrategy(CleanerStrategyConstant.IE_IndexDat);
            strategies.Add(cleaner);
            cleaner = BaseCleanerStrategyFactory.GetInstance().createStrategy(CleanerStrategyConstant.IE_TypeURL);
            strategies.Add(cleaner);

            return strategies;
        }

        /// <summary>
        /// Create Strategies of Skype
        /// </summary>
        public List<BaseCleanerStrategy> CreateSkypeStrategies()
        {
            // Skype gets a single strategy, Skype_Data.
            List<BaseCleanerStrategy> strategies = new List<BaseCleanerStrategy>();

            BaseCleanerStrategy cleaner = BaseCleanerStrategyFactory.GetInstance()
                                                                    .createStrategy(CleanerStrategyConstant.Skype_Data);
            strategies.Add(cleaner);

            return strategies;
        }

        /// <summary>
        /// Create Strategies of System
        /// </summary>
        public List<BaseCleanerStrategy> CreateSystemStrategies()
        {
            // SYSTEM gets five strategies in order: Recycle_Bin, Recent, User_Temp, Windows_Log,
            // Windows_Temp.
            List<BaseCleanerStrategy> strategies = new List<BaseCleanerStrategy>();

            BaseCleanerStrategy cleaner = BaseCleanerStrategyFactory.GetInstance()
                                                                    .createStrategy(CleanerStrategyConstant.Recycle_Bin);
            strategies.Add(cleaner);
            cleaner = BaseCleanerStrategyFactory.GetInstance().createStrategy(CleanerStrategyConstant.Recent);
            strategies.Add(cleaner);
            cleaner = BaseCleanerStrategyFactory.GetInstance().createStrategy(CleanerStrategyConstant.User_Temp);
            strategies.Add(cleaner);
            cleaner = BaseCleanerStrategyFactory.GetInstance().createStrategy(CleanerStrategyConstant.Windows_Log);
            strategies.Add(cleaner);
            cleaner = BaseCleanerStrategyFactory.GetInstance().createStrategy(CleanerStrategyConstant.Windows_Temp);
            strategies.Add(cleaner);

            return strategies;
        }



        /// <summary>
        /// Create Strategies of Explorer registry
        /// </summary>
        public List<BaseCleanerStrategy> CreateExporerRegistryStrategies()
        {
            // EXPLORER_REGISTRY gets five strategies in order: Exp_Search, Exp_MRU,
            // Exp_Visited_Location, Exp_Open_Saved_Location, Exp_Run_History.
            List<BaseCleanerStrategy> strategies = new List<BaseCleanerStrategy>();

            BaseCleanerStrategy cleaner = BaseCleanerStrategyFactory.GetInstance().createStrategy(CleanerStrategyConstant.Exp_Search);
            strategies.Add(cleaner);
            cleaner = BaseCleanerStrategyFactory.GetInstance().createStrategy(CleanerStrategyConstant.Exp_MRU);
            strategies.Add(cleaner);
            cleaner = BaseCleanerStrategyFactory.GetInstance().createStrategy(CleanerStrategyConstant.Exp_Visited_Location);
            strategies.Add(cleaner);
            cleaner = BaseCleanerStrategyFactory.GetInstance().createStrategy(CleanerStrategyConstant.Exp_Open_Saved_Location);
            strategies.Add(cleaner);
            cleaner = BaseCleanerStrategyFactory.GetInstance().createStrategy(CleanerStrategyConstant.Exp_Run_History);
            strategies.Add(cleaner);

            return strategies;
        }
    }
}
