using System;
using System.Collections.Generic;
using System.IO;
using RegCoreLib.ErrLog;

namespace RegCoreLib.Cleaner
{
	/// <summary>
	/// Removes the files of the History folder, subfolders included. The index.dat files are left
	/// to the index.dat cleaner.
	/// </summary>
	public class IEHistoryCleanerStrategy : BaseCleanerStrategy
	{
		List<FileInfo> fileList = new List<FileInfo>();

		/// <summary>
		/// Deletes the files of the last scan; one that cannot be deleted is logged and skipped.
		/// </summary>
		protected override void ImplementDelete()
		{
			foreach (FileInfo fi in this.fileList)
			{
				try
				{
					fi.Delete();
				}
				catch (Exception e)
				{
					GarbezoLog.Instance.WriteLog(e);
				}
			}
			this.fileList.Clear();
		}

		protected override void ImplementScan()
		{
			this.fileList.Clear();
			try
			{
				DirectoryInfo di = new DirectoryInfo(Environment.GetFolderPath(Environment.SpecialFolder.History));

				foreach (FileInfo fi in di.GetFiles("*.*", SearchOption.AllDirectories))
				{
					if (Path.GetExtension(fi.Name) == ".dat") {}
					else
					{
						this.fileList.Add(fi);
						this.FileInfoDictionary.Add(fi.FullName, fi.Length);
					}
				}
			}
			catch (Exception e)
			{
				GarbezoLog.Instance.WriteLog(e);
			}
		}
	}
}
