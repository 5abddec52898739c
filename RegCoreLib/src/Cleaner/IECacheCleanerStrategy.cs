using System;
using System.Collections.Generic;
using System.IO;
using RegCoreLib.ErrLog;

namespace RegCoreLib.Cleaner
{
	/// <summary>
	/// Removes the files of the Temporary Internet Files folder, subfolders included. The
	/// index.dat files are left to the index.dat cleaner.
	/// </summary>
	public class IECacheCleanerStrategy : BaseCleanerStrategy
	{
		List<FileInfo> fileList = new List<FileInfo>();

		/// <summary>
		/// The folder whose files are listed and removed.
		/// </summary>
		protected virtual Environment.SpecialFolder Folder
		{
			get { return Environment.SpecialFolder.InternetCache; }
		}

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
				DirectoryInfo di = new DirectoryInfo(Environment.GetFolderPath(this.Folder));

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
