namespace RegCoreLib.Cleaner
{
	/// <summary>
	/// The addresses typed into Internet Explorer's address bar, one value each under TypedURLs.
	/// </summary>
	public class IETypeURLCleanerStrategy : ExpRunHistoryCleanerStrategy
	{
		protected override string KeyPath
		{
			get { return "Software\\Microsoft\\Internet Explorer\\TypedURLs"; }
		}
	}
}
