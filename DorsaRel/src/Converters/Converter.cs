using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace DorsaRel.Converters
{
    /// <summary>
    /// Turns library lists into collections for binding.
    /// </summary>
    public static class Converter
    {
        public static ObservableCollection<T> ToObservableCollection<T>(List<T> list)
        {
            return new ObservableCollection<T>(list);
        }
    }
}
