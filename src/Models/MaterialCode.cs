/*
 * Names a material with an integer Iso value and an attached HardnessRange, which stays null until
 * assigned.
 */
namespace ValmeRia.Models
{
    public class MaterialCode
    {
        public string Name { get; set; }
        public int Iso { get; set; }
        public HardnessRange Hardness { get; set; }
    }
}
