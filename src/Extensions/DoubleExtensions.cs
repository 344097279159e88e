/*
 * Clamps a double into the range min to max; when min exceeds max, max wins.
 */
using System;

namespace ValmeRia.Extensions
{
    public static class DoubleExtensions
    {
        public static double Clamp(this double self, double min, double max) => Math.Min(max, Math.Max(self, min));
    }
}
