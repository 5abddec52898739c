namespace DorsaRel.Models
{
    /// <summary>
    /// One chart point: its label and its value.
    /// </summary>
    public class Value
    {
        public string Label { get; set; }

        public double YValue { get; set; }
    }
}
