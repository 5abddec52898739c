/*
 * Wraps a cleaner strategy for display by copying the strategy's application and strategy names.
 * Scan runs the strategy and turns its path-to-size dictionary into FileDirectoryInfo rows in an
 * observable list that views can bind. Delete asks the strategy to delete and then empties that
 * list. A model built with the parameterless constructor has no strategy until BaseStrategy is
 * assigned, and until then Scan and Delete only write a console message and return.
 */
using RegCoreLib.Cleaner;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading;
using UtiFramework;

namespace DorsaRel.Models
{
    public class CleanerStrategyModel : ModelBase
    {
        BaseCleanerStrategy baseStrategy;
        string applicationName;
        string strategyName;
        string iconPath;
        bool strategySelected;
        int itemCount;
        /// <summary>
        /// Created once and never replaced, so a bound view keeps the same instance. Scan and
        /// Delete only change its contents.
        /// </summary>
        ObservableCollection<FileDirectoryInfo> fileInfoList = new ObservableCollection<FileDirectoryInfo>();

        /// <summary>
        /// The icon and name setters raise no change notification, unlike BaseStrategy,
        /// StrategySelected and ItemCount.
        /// </summary>
        public string IconPath
        {
            get { return iconPath; }
            set { iconPath = value; }
        }

        /// <summary>
        /// The names are read once here, so later changes inside the strategy show only if
        /// BaseStrategy is set again. A null strategy throws at the first read.
        /// </summary>
        public CleanerStrategyModel(BaseCleanerStrategy baseStrategy)
        {
            this.baseStrategy = baseStrategy;
            applicationName = baseStrategy.ApplicationName;
            strategyName = baseStrategy.StrategyName;
        }

        public CleanerStrategyModel()
        {
        }

        public ObservableCollection<FileDirectoryInfo> FileInfoList
        {
            get
            {
                return fileInfoList;
            }
        }

        public string ApplicationName
        {
            get
            {
                return applicationName;
            }
            set
            {
                applicationName = value;
            }
        }

        public string StrategyName
        {
            get
            {
                return strategyName;
            }

            set
            {
                strategyName = value;
            }
        }

        public BaseCleanerStrategy BaseStrategy {
            get
            {
                return baseStrategy;
            }

            // Copies both names from the new strategy, so a null value throws here, and raises
            // the change of all three.
            set
            {
                baseStrategy = value;
                applicationName = baseStrategy.ApplicationName;
                strategyName = baseStrategy.StrategyName;
                NotifyPropertyChanged("BaseStrategy");
                NotifyPropertyChanged("ApplicationName");
                NotifyPropertyChanged("StrategyName");
            }
        }

        public bool StrategySelected
        {
            get
            {
                return strategySelected;
            }

            set
            {
                strategySelected = value;
                NotifyPropertyChanged("StrategySelected");
            }
        }

        /// <summary>
        /// Reads straight from the strategy, so BaseStrategy must be set first. The keys are the
        /// paths and the values the sizes that Scan copies into rows.
        /// </summary>
        public Dictionary<String, double> FileInfoDictionary
        {
            get { return baseStrategy.FileInfoDictionary; }
        }

        public void Scan()
        {
            if(baseStrategy == null)
            {
                Console.WriteLine("NUll STRATEGY!");
                return;
            }
            // The list is cleared first, so a second Scan shows each file once.
            fileInfoList.Clear();
            // The strategy fills FileInfoDictionary during its own Scan, and the loop below reads
            // it afterwards.
            baseStrategy.Scan();
            int count = 0;
            FileDirectoryInfo info;
            foreach (String key in baseStrategy.FileInfoDictionary.Keys)
            {
                count++;
                info = new FileDirectoryInfo();
                info.Path = key;
                info.Size = baseStrategy.FileInfoDictionary[key];
                // Pauses 10 ms before adding every 100th entry. With 250 entries the pauses come
                // at entries 100 and 200, 20 ms in total, all on the caller's thread.
                if (count % 100 == 0)
                {
                    Thread.Sleep(10);
                }
                fileInfoList.Add(info);
           
            }
             
        }

        public void Delete()
        {
            if(baseStrategy == null)
            {
                Console.WriteLine("NUll STRATEGY!");
                return;
            }
             // The strategy deletes first and the list is cleared afterwards, so if Delete throws,
             // the rows stay visible.
             baseStrategy.Delete();
            fileInfoList.Clear();
        }

        public int ItemCount
        {
            get
            {
                return itemCount;
            }

            // Not touched by Scan or Delete; it holds whatever the caller assigns.
            set
            {
                itemCount = value;
                NotifyPropertyChanged("ItemCount");
            }
        }
    }
}
