/*
 * Plain holder for a service's path and dependency names as strings. The class has no access
 * modifier, so it is internal and usable only inside this assembly.
 */
namespace RegCoreLib.Monitor
{
    class Service_Detail
    {
        #region Fileds
        string path;
        /// <summary>
        /// Each dependency field is a single string; nothing here defines how several service names
        /// would be combined into one.
        /// </summary>
        string dependent_service;
        string depends_on;
        #endregion
        #region Properties
        public string Path
        {
            get
            {
                return path;
            }
            set
            {
                path = value;
            }
        }
        public string Dependent_service
        {
            get
            {
                return dependent_service;
            }
            set
            {
                dependent_service = value;
            }
        }
        public string Depends_on
        {
            get
            {
                return depends_on;
            }
            set
            {
                depends_on = value;
            }
        }
        #endregion
    }

}
