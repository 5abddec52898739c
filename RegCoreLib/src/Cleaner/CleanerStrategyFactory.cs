using RegCoreLib.ErrLog;
using RegCoreLib.Utility;

namespace RegCoreLib.Cleaner
{
}
