/*
 * Base for registry scanners: subclasses implement Startscan. ErrorList is created with the
 * instance and has no setter, so every caller shares and modifies that same list. Totalscanned is
 * a freely settable counter.
 */
using System.Collections.Generic;
using Microsoft.Win32;

namespace RegCoreLib.RegCleaner {
		public abstract class BaseScanner {
				private string name;
				private int totalscanned;
				private List<RegistryError> errorList = new List<RegistryError>();

				protected BaseScanner() { }

				public abstract void Startscan();

				public string Name {
						get { return name; }
						set { name = value; }
				}

				public int Totalscanned {
						get { return totalscanned; }
						set { totalscanned = value; }
				}

				public List<RegistryError> ErrorList {
						get { return errorList; }
				}
		}
}
