/*
 * A Chart subclass whose only member is a constructor that calls the base constructor.
 */
using Visifire.Charts;

namespace DorsaRel.Controls
{
    public class CustomChart : Chart
    {
        public CustomChart()
            : base()
        {

        }
    }
}
