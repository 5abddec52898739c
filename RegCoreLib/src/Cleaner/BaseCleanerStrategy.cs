/*
 * Base for cleaner strategies: the public Scan and Delete methods call the subclass's
 * ImplementScan and ImplementDelete, and catch any exception by printing its message to the
 * console. The shared file dictionary is cleared before a scan and after a delete. The Scanned and
 * Deleted flags are set after each call even when the subclass step threw, and each call resets
 * the other flag to false.
 */
using System;
using System.Collections.Generic;

namespace RegCoreLib.Cleaner {
    public abstract class BaseCleanerStrategy {
          private string name;
          private string applicationName;
          private string strategyName;
          private Enum type;

          private Dictionary<string, double> fileInfoDictionary;

          protected abstract void ImplementScan();
          protected abstract void ImplementDelete();

          public string Name {
                get { return name; }
                set { name = value; }
          }
          public string ApplicationName {
                get { return applicationName; }
                set { applicationName = value; }
          }
          public string StrategyName {
                get { return strategyName; }
                set { strategyName = value; }
          }
          public Enum Type {
                get { return type; }
                set { type = value; }
          }

          public Dictionary<string, double> FileInfoDictionary {
                get { return fileInfoDictionary; }
          }

          private bool scanned = false;
          private bool deleted = false;

          public bool Scanned {
                get { return scanned; }
          }

          public bool Deleted {
                get { return deleted; }
          }

          public BaseCleanerStrategy() {
                fileInfoDictionary = new Dictionary<string, double>();
          }

          public BaseCleanerStrategy(Enum type) {
                fileInfoDictionary = new Dictionary<string, double>();
                this.type = type;
          }

          /// <summary>
          /// Each scan starts from an empty dictionary. If ImplementScan throws, any entries it
          /// added before the exception stay in the dictionary, and Scanned still becomes true.
          /// </summary>
          public void Scan() {
                try {
                      FileInfoDictionary.Clear();
                      ImplementScan();
                } catch (Exception e) {
                      System.Console.WriteLine(e.Message);
                }
                scanned = true;
                deleted = false;
          }

          /// <summary>
          /// The dictionary is cleared only after ImplementDelete returns. A delete that throws
          /// therefore leaves the scanned entries in place, while Deleted still becomes true.
          /// </summary>
          public void Delete() {
                try {
                      ImplementDelete();
                      FileInfoDictionary.Clear();
                } catch (Exception e) {
                      System.Console.WriteLine(e.Message);
                }
                deleted = true;
                scanned = false;
          }
    }
}
