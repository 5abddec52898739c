namespace RegCoreLib.Cleaner
{
	/// <summary>
	/// Holds the strategy array the caller assigns. It is null until Strategies is set.
	/// </summary>
	public class BaseCleanerFactory
	{
		/// the strategy used for cleaning
		private BaseCleanerStrategy[] strategies;


		/// <summary>
		/// Constructor
		/// </summary>
		public BaseCleanerFactory(){}

		public  BaseCleanerStrategy[] Strategies {
			set { this.strategies = value; }
			get { return this.strategies; }
		}

	}

}
