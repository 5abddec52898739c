using System;
using System.Collections.Generic;
using System.Collections;

namespace RegCoreLib
{
    /// <summary>
    /// Process-wide store holding tracked process IDs and ProcessData entries. The ArrayLists are
    /// not guarded by the lock, which only protects creation.
    /// </summary>
    public sealed class Singleton
    {
        private Singleton() { }

        public static Singleton Instance
        {
            get
            {
                // The lock makes sure that concurrent first accesses create a single instance.
                lock (packlock)
                {
                    if (instance == null)
                    {
                        instance = new Singleton();
                    }
                    return instance;
                }
            }
        }




        private static Singleton instance = null;
        private static readonly object packlock = new Object();

        #region IDList
        /// <summary>
        /// ID List, Save All ProcessID
        /// </summary>
        ArrayList IDList = new ArrayList();
        ArrayList ProcessDataList = new ArrayList();

        /// <summary>
        /// ID List Function
        /// Clear all item
        /// </summary>
        public void clearIDList()
        {
            IDList.Clear();
        }
        /// <summary>
        /// ID List Function
        /// Add one processID
        /// </summary>
        public void addIDList(UInt32 ProcessID)
        {
            // Duplicates are allowed; IDs are stored boxed as UInt32.
            IDList.Add(ProcessID);
        }
        /// <summary>
        /// ID List Function
        /// Is exist this processID in IDList?
        /// </summary>
        public Boolean ISExistID_IDList(UInt32 ProcessID)
        {
            Boolean result = false;
            try
            {
                // Contains compares boxed values, so a matching value must also be UInt32 to be
                // found.
                result = IDList.Contains(ProcessID);
            }
            catch (Exception exp)
            {
                System.Console.WriteLine(exp.ToString());
            }
            return result;
        }
        /// <summary>
        /// ID List Function
        /// Get ID List
        /// </summary>
        public ArrayList getAllIDList()
        {
            // Returns the live list, not a copy, so callers can change the stored IDs.
            return IDList;
        }
        #endregion

        #region ProcessDataList
        /// <summary>
        /// ProcessDataList to instead of ProcessDate[]
        /// Add ProcessDate.
        /// </summary>
        /// <param name="pData"></param>
        public int addProcessDataList(ProcessData pData)
        {
            // Returns the index at which the item was added.
            return ProcessDataList.Add(pData);
        }

        /// <summary>
        /// Get the ProcessDataList number;
        /// </summary>
        public int ProcessDataListCount()
        {
            return ProcessDataList.Count;
        }
        /// <summary>
        /// Get a ProcessData
        /// </summary>
        public ProcessData getProcessData_ProcessDataList(int index)
        {
            // An out-of-range index is logged to the console and yields null instead of throwing.
            try
            {
                return (ProcessData)ProcessDataList[index];
            }
            catch (Exception exp)
            {
                Console.WriteLine(exp.ToString());
                return null;
            }
        }
        /// <summary>
        /// Delete ProcessDataList[index]
        /// </summary>
        public void ProcessDataList_RemoveAt(int index)
        {
            // An out-of-range index is silently ignored.
            try
            {
                ProcessDataList.RemoveAt(index);
            }
            catch
            {
            }
        }
        /// <summary>
        /// Get all ProcessDataList
        /// </summary>
        public ArrayList getAllProcessDataList()
        {
            // Returns the live list, not a copy.
            return ProcessDataList;
        }
        #endregion

    }

}
