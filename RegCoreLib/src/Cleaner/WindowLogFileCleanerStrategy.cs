/*
 * Removes .log files anywhere under the Windows folder named by the SystemRoot variable.
 * ImplementScan stores di and lists only unlocked files with their lengths. ImplementDelete reuses
 * di, so it must run after a scan. It enumerates the files again and marks locked ones for
 * deletion on reboot instead of deleting them.
 */
using System;
using System.IO;
using RegCoreLib.Utility;
using System.Windows.Forms;

namespace RegCoreLib.Cleaner
{
	public class WindowLogFileCleanerStrategy : BaseCleanerStrategy
	{
		DirectoryInfo di;

		protected override void ImplementDelete()
		{
			FileInfo tempfile;
			foreach(FileInfo fi in this.di.GetFiles("*.log", SearchOption.AllDirectories))
			{
				tempfile = fi;
				// Each file has its own try, so one failure is logged and the loop goes on with
				// the next file.
				try
				{
					if(Utils.FileIsLocked(tempfile.FullName))
						Utils.MarkFileToDeleteOnReboot(tempfile.FullName);
					else
					{
						// Clearing the attributes first lets Delete remove read-only files.
						System.IO.File.SetAttributes(tempfile.FullName,FileAttributes.Normal);
						tempfile.Delete();
					}

				
				}
				catch (Exception e)
				{
					ErrLog.GarbezoLog.Instance.WriteLog(e);
				}

				
			}
		}

		protected override void ImplementScan()
		{
			long fileSize = 0;

			string windowsfolder = System.Environment.GetEnvironmentVariable("SystemRoot");

			//create an instance of the DirectoryInfo class specified by path for windows folder.
			this.di = new DirectoryInfo(windowsfolder);

			
			// GetFiles builds the whole array before the loop starts, so one unreadable subfolder
			// makes it throw and nothing from this tree is listed.
			try
			{	
				foreach(FileInfo fi in this.di.GetFiles("*.log", SearchOption.AllDirectories))
				{
					if (!Utils.FileIsLocked(fi.FullName)) {
						fileSize = fi.Length;
						this.FileInfoDictionary.Add(fi.FullName, fileSize);
					}
					
				}				
			}
			catch (Exception e)
			{
				ErrLog.GarbezoLog.Instance.WriteLog(e);
			}
			
			
			
		}
	}
}
