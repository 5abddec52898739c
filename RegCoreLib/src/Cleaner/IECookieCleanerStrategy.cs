using System;
using System.IO;
using System.Windows.Forms;

namespace RegCoreLib.Cleaner
{
	public class IECookieCleanerStrategy : BaseCleanerStrategy
	{
		DirectoryInfo di;

		/// <summary>
		/// Relies on di from ImplementScan. Removes what the scan lists: the files of the cookie
		/// folder and its subfolders, ".dat" files skipped.
		/// </summary>
		protected override void ImplementDelete()
		{
			FileInfo tempfile;

			try
			{
				foreach(FileInfo fi in this.di.GetFiles("*.*", SearchOption.AllDirectories))
				{
					if (Path.GetExtension(fi.Name) == ".dat") continue;
					tempfile = fi;
					try
					{
						tempfile.Delete();	
					}
					catch(Exception e)
					{
						ErrLog.GarbezoLog.Instance.WriteLog(e);
					}
					
				}
			}
			catch (Exception e)
			{
				ErrLog.GarbezoLog.Instance.WriteLog(e);
			}
			
			
		}

		protected override void ImplementScan()
		{
			this.di = new DirectoryInfo(Environment.GetFolderPath(Environment.SpecialFolder.Cookies));

			foreach(FileInfo fi in this.di.GetFiles("*.*", SearchOption.AllDirectories))
			{
				// Only files whose extension is exactly ".dat" are skipped. The comparison is
				// case-sensitive.
				if (Path.GetExtension(fi.Name) == ".dat"){}
				else this.FileInfoDictionary.Add(fi.FullName, fi.Length);
			}
			
			
		}
	}
}
