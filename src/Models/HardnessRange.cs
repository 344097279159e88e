/*
 * Carries four plain integers (Soft, Hard, Step and Value), and nothing checks how they relate to
 * each other.
 */
namespace ValmeRia.Models
{
    public class HardnessRange
    {
        public int Soft { get; set; }
        public int Hard { get; set; }
        public int Step { get; set; }
        public int Value { get; set; }
    }
}
