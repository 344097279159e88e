/*
 * Pairs an integer Value with a separate Display string, and nothing keeps the two in step.
 */
namespace ValmeRia.Models
{
    public class RangePicker
    {
        public int Value { get; set; }
        public string Display { get; set; }
    }
}
