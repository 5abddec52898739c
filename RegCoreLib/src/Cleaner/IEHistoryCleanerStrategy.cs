using System;

namespace RegCoreLib.Cleaner
{
	/// <summary>
	/// Removes the files of the History folder, subfolders included. The index.dat files are left
	/// to the index.dat cleaner.
	/// </summary>
	public class IEHistoryCleanerStrategy : IECacheCleanerStrategy
	{
		protected override Environment.SpecialFolder Folder
		{
			get { return Environment.SpecialFolder.History; }
		}
	}
}
