/*
 * Detects which desktop programs appear to be present and answers lookups from that cached result.
 * The single instance is built during type initialization, and its constructor runs one check per
 * program and stores the results in a dictionary keyed by SoftwareConstants values. IsInstalled
 * reads that dictionary afterwards. Most checks only test whether a per-user data folder exists
 * under ApplicationData or USERPROFILE. Results therefore reflect traces left for the current user
 * and never refresh while the process runs.
 */
using System;
using System.Collections.Generic;
using Microsoft.Win32;
using System.IO;

namespace RegCoreLib.Utility
{
	public class InstallationChecker
	{

		// instance field
		static readonly InstallationChecker Instance=new InstallationChecker();
		Dictionary<string, bool> installationInfo;

		/// <summary>
		/// Returns the live dictionary rather than a copy, so a caller's changes are seen by
		/// IsInstalled.
		/// </summary>
		public Dictionary<string, bool> InstallationInfo
		{
			get { return installationInfo; }
			
		}


		/// <summary>
		/// Instance
		/// </summary>
		/// <returns></returns>
		public static InstallationChecker GetInstance()
		{
			// Always returns the same object. It is built when the type initializes, which runs
			// every check.
			return Instance;
		}

		/// <summary>
		/// Protected Constructor prohibit the creation of other
		/// InstallationChecker object
		/// </summary>
		protected InstallationChecker()
		{
			this.RunInstallationChecking();
		}


		/// <summary>
		/// Installation checking
		/// </summary>
		protected void RunInstallationChecking()
		{
			// Dictionary.Add throws on a repeated key, so each SoftwareConstants value used here
			// must differ. A throw here would fail the type's initialization.
			installationInfo = new Dictionary<string, bool>();

			// check whether firefox installed
			InstallationInfo.Add(SoftwareConstants.FIREFOX,
				this.CheckFXInstalled());

			// check whether google chrome installed
			InstallationInfo.Add(SoftwareConstants.GOOGLE_CHROME,
				this.CheckGCInstalled());

			// check whether safari installed
			InstallationInfo.Add(SoftwareConstants.SAFARI,
				this.CheckSafariInstalled());

			// check whether flashplayer installed
			InstallationInfo.Add(SoftwareConstants.FLASH_PLAYER,
				this.CheckFlashPlayerInstalled());

			// check whether quick time installed
			InstallationInfo.Add(SoftwareConstants.QUICK_TIME,
				this.CheckQuickTimePlayerInstalled());

			// check whether skype installed
			InstallationInfo.Add(SoftwareConstants.SKYPE,
				this.CheckSkypeInstalled());

			// check whether windows media player insalled
			InstallationInfo.Add(SoftwareConstants.WINDOW_MEDIA,
				this.CheckWindowsMediaPlayerInstalled());

			// check whether Real Player installed
			InstallationInfo.Add(SoftwareConstants.REAL_PALYER,
				this.CheckRealPlayerInstalled());
		}

		/// <summary>
		/// Example: IsInstalled(SoftwareConstants.SKYPE) returns the cached check. An unknown name
		/// is printed and gives false, and a null name lands in the general catch and also gives
		/// false, so false does not tell missing from unknown.
		/// </summary>
		public bool IsInstalled(string softwareConstant)
		{
			try
			{
				return this.InstallationInfo[softwareConstant];
			}
			catch (KeyNotFoundException e)
			{
				Console.WriteLine(e.Message);
			}
			catch (Exception e)
			{
				Console.WriteLine(e.Message);
			}

			return false;
		}


		/// <summary>
		/// Check if firefox is installed on this computer
		/// </summary>
		/// <returns></returns>
		public bool CheckFXInstalled()
		{
			string rootPath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
			// Plain concatenation that relies on the suffix's own leading backslash, unlike the
			// Path.Combine checks.
			rootPath += @"\Mozilla\Firefox";

			if (Directory.Exists(rootPath))
				return true;
			else
				return false;
		}

		public bool CheckGCInstalled()
		{
			// Path.Combine on USERPROFILE; a profile without this nested folder reports false.
			string rootPath = Path.Combine(Environment.GetEnvironmentVariable("USERPROFILE"), @"Local Settings\Application Data\Google\Chrome");

			if (Directory.Exists(rootPath))
				return true;
			else
				return false;
		}

		public bool CheckSafariInstalled()
		{
			string rootPath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
			rootPath += @"\Apple Computer\Safari";

			if (Directory.Exists(rootPath))
				return true;
			else
				return false;
		}

		public bool CheckSkypeInstalled()
		{
		   string rootPath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
		   rootPath += @"\Skype";

			if (Directory.Exists(rootPath))
				return true;
			else
				return false;
		}

		public bool CheckRealPlayerInstalled()
		{
			string rootPath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
			rootPath += @"\Real\RealPlayer";

			if (Directory.Exists(rootPath))
				return true;
			else
				return false;
		}

		public bool CheckFlashPlayerInstalled()
		{
			string rootPath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
			rootPath += @"\Macromedia\Flash Player";

			if (Directory.Exists(rootPath))
				return true;
			else
				return false;
		}

		public bool CheckWindowsMediaPlayerInstalled()
		{
			
			return false;
		}

		public bool CheckQuickTimePlayerInstalled()
		{
			string rootPath = Path.Combine(Environment.GetEnvironmentVariable("USERPROFILE"), @"Local Settings\Application Data\Apple Computer\QuickTime");

			if (Directory.Exists(rootPath))
				return true;
			else
				return false;
		}

	}
}
