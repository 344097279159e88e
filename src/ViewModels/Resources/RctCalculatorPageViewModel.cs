/*
 * Computes milling feeds and speeds for a conventional cut and for a radial chip thinning cut, and
 * exposes both sets of results as formatted strings for a page to bind to. Each public input
 * setter, when its value changes, ends in CalculateDisplay. CalculateDisplay rebuilds spindle
 * speed, feed rate, cut sizes and removal rates for both cuts, plus the percentage gain of the
 * thinned cut. The inch or metric choice lives in the shared settings manager. Flipping it runs
 * ConvertDisplay, which relabels the fields, converts diameter, surface speed and feed per tooth
 * in place, and recalculates.
 */
using System;
using ValmeRia.Localization.Resx;
using ValmeRia.Services;

namespace ValmeRia.ViewModels.Resources
{
    /// <summary>
    /// Every derived value is recomputed from scratch by CalculateDisplay; no computed field is
    /// adjusted incrementally.
    /// </summary>
    public class RctCalculatorPageViewModel : ViewModelBase
    {
        /// <summary>
        /// IsMetric reads and writes the flag through this manager and keeps no copy of its own.
        /// </summary>
        private readonly ICrossSettingsManager crossSettingsManager;
        /// <summary>
        /// Only surface speed uses this feet-to-metres factor; diameter and feed per tooth convert
        /// with 25.4 mm per inch.
        /// </summary>
        private const double FeetToMeterConversion = 0.3048;
        /// <summary>
        /// True only while ConvertDisplay rewrites the inputs, so the input setters announce their
        /// own property only for conversion-driven changes; ordinary edits raise no notification
        /// for the edited input.
        /// </summary>
        private bool allowFireOfOnPropertyChanged;

        /// <summary>
        /// Composite format used by most Formatted outputs: four decimals in inch mode and three in
        /// metric, reassigned on every CalculateDisplay.
        /// </summary>
        private string doubleFormat;
        private string unitsLabel;

        private string toolDiameterLabel;
        private double toolDiameter;

        private string surfaceSpeedPerMinuteLabel;
        private double surfaceSpeedPerMinute;

        private int numberOfFlutes;

        private double traditionalFeedPerTooth;
        
        private double traditionalSpindleSpeed;
        private double traditionalFeedRate;

        private double traditionalWidthOfCutPercentage;
        private double traditionalWidthOfCut;

        private double traditionalDepthOfCutPercentage;
        private double traditionalDepthOfCut;

        private double traditionalMaterialRemovalRate;

        private string rctContentMaterialRemovalRateLabel;

        private double rctAdjustedFeedPerTooth;
        
        private double rctSpindleSpeed;
        private double rctAdjustedFeedRate;

        private double rctWidthOfCutPercentage;
        private double rctWidthOfCut;

        private double rctDepthOfCutPercentage;
        private double rctDepthOfCut;

        private double rctMaterialRemovalRate;
        private double rctMaterialRemovalRateImprovement;
        
        /// <summary>
        /// Fields are assigned directly rather than through the setters, so the inputs do not
        /// trigger one recalculation each. The defaults are inch values, which is what
        /// ConvertDisplay expects to find when the stored flag is already metric.
        /// </summary>
        public RctCalculatorPageViewModel(ICrossSettingsManager crossSettings)
        {
            crossSettingsManager = crossSettings;

            Title = AppResources.RctContentTitle;
            DoubleFormat = "{0:0.0000}";
           
            unitsLabel = AppResources.RctContentInch;

            toolDiameterLabel = AppResources.RctContentDiameter;
            toolDiameter = 0.375;

            surfaceSpeedPerMinuteLabel = AppResources.RctContentSurfaceSpeed;
            surfaceSpeedPerMinute = 400;

            numberOfFlutes = 4;

            traditionalWidthOfCutPercentage = 50.00;
            traditionalDepthOfCutPercentage = 25.00;
            traditionalFeedPerTooth = 0.002;

            rctContentMaterialRemovalRateLabel = AppResources.RctContentMaterialRemovalRate;

            rctWidthOfCutPercentage = 50.00;
            rctDepthOfCutPercentage = 25.00;

            // In metric mode the defaults are converted once: 0.375 in becomes 9.525 mm, 400
            // ft/min becomes 121.920 m/min and 0.002 in becomes 0.051 mm.
            if (IsMetric)
            {
                ConvertDisplay();
            }

            // Without this the computed outputs keep their default of zero until the first edit.
            CalculateDisplay();
        }

        public string DoubleFormat
        {
            get => doubleFormat;
            private set => SetProperty(ref doubleFormat, value);
        }

        public string UnitsLabel
        {
            get => unitsLabel;
            private set => SetProperty(ref unitsLabel, value);
        }

        /// <summary>
        /// ConvertDisplay runs only when the flag actually flips, because it assumes the stored
        /// inputs are in the other unit; running it again in the same direction would scale them a
        /// second time.
        /// </summary>
        public bool IsMetric
        {
            get => crossSettingsManager.IsMetric;
            set
            {
                if (crossSettingsManager.IsMetric != value)
                {
                    crossSettingsManager.IsMetric = value;
                    ConvertDisplay();
                }
            }
        }

        public string ToolDiameterLabel
        {
            get => toolDiameterLabel;
            private set => SetProperty(ref toolDiameterLabel, value);
        }

        public double ToolDiameter
        {
            get => toolDiameter;
            set
            {
                // double.Epsilon is the smallest positive double, so this guard skips only equal
                // values and any real edit recalculates; the other hand-written setters use the
                // same test.
                if (Math.Abs(toolDiameter - value) > double.Epsilon)
                {
                    toolDiameter = value;

                    if (allowFireOfOnPropertyChanged)
                    {
                        this.RaisePropertyChanged(nameof(ToolDiameter));
                    }

                    CalculateDisplay();
                }
            }
        }
        
        public string SurfaceSpeedPerMinuteLabel
        {
            get => surfaceSpeedPerMinuteLabel;
            private set => SetProperty(ref surfaceSpeedPerMinuteLabel, value);
        }

        public double SurfaceSpeedPerMinute
        {
            get => surfaceSpeedPerMinute;
            set
            {
                if (Math.Abs(surfaceSpeedPerMinute - value) > double.Epsilon)
                {
                    surfaceSpeedPerMinute = value;

                    if (allowFireOfOnPropertyChanged)
                    {
                        this.RaisePropertyChanged(nameof(SurfaceSpeedPerMinute));
                    }

                    CalculateDisplay();
                }
            }
        }

        /// <summary>
        /// With zero flutes both feed rates and both removal rates are zero, and the improvement
        /// becomes 0 / 0, which is NaN.
        /// </summary>
        public int NumberOfFlutes
        {
            get => numberOfFlutes;
            set => SetProperty(ref numberOfFlutes, value, CalculateDisplay);
        }

        public double TraditionalFeedPerTooth
        {
            get => traditionalFeedPerTooth;
            set
            {
                if (Math.Abs(traditionalFeedPerTooth - value) > double.Epsilon)
                {
                    traditionalFeedPerTooth = value;

                    if (allowFireOfOnPropertyChanged)
                    {
                        this.RaisePropertyChanged(nameof(TraditionalFeedPerTooth));
                    }

                    CalculateDisplay();
                }
            }
        }
        
        /// <summary>
        /// Computed outputs like this one are set only by CalculateDisplay, and their setters name
        /// only the Formatted companion in the change notification, so bindings must use the string
        /// to see updates.
        /// </summary>
        public double TraditionalSpindleSpeed
        {
            get => traditionalSpindleSpeed;
            private set
            {
                if (Math.Abs(traditionalSpindleSpeed - value) > double.Epsilon)
                {
                    traditionalSpindleSpeed = value;
                    this.RaisePropertyChanged(nameof(TraditionalSpindleSpeedFormatted));
                }
            }
        }

        /// <summary>
        /// Formats with the current DoubleFormat and culture; the default 4074.36654 rpm shows as
        /// 4074.3665 in inch mode.
        /// </summary>
        public string TraditionalSpindleSpeedFormatted => string.Format(DoubleFormat, this.traditionalSpindleSpeed);


        public double TraditionalFeedRate
        {
            get => traditionalFeedRate;
            private set
            {
                if (Math.Abs(traditionalFeedRate - value) > double.Epsilon)
                {
                    traditionalFeedRate = value;
                    this.RaisePropertyChanged(nameof(TraditionalFeedRateFormatted));
                }
            }
        }

        public string TraditionalFeedRateFormatted => string.Format(DoubleFormat, this.traditionalFeedRate);

        public double TraditionalWidthOfCutPercentage
        {
            get => traditionalWidthOfCutPercentage;
            // A percentage of tool diameter, so 50 means half the diameter; CalculateDisplay
            // divides by 100.
            set => SetProperty(ref traditionalWidthOfCutPercentage, value, CalculateDisplay);
        }

        public double TraditionalWidthOfCut
        {
            get => traditionalWidthOfCut;
            private set
            {
                if (Math.Abs(traditionalWidthOfCut - value) > double.Epsilon)
                {
                    traditionalWidthOfCut = value;
                    this.RaisePropertyChanged(nameof(TraditionalWidthOfCutFormatted));
                }
            }
        }

        public string TraditionalWidthOfCutFormatted => string.Format(DoubleFormat, this.traditionalWidthOfCut);

        public double TraditionalDepthOfCutPercentage
        {
            get => traditionalDepthOfCutPercentage;
            set => SetProperty(ref traditionalDepthOfCutPercentage, value, CalculateDisplay);
        }

        public double TraditionalDepthOfCut
        {
            get => traditionalDepthOfCut;
            private set
            {
                if (Math.Abs(traditionalDepthOfCut - value) > double.Epsilon)
                {
                    traditionalDepthOfCut = value;
                    this.RaisePropertyChanged(nameof(TraditionalDepthOfCutFormatted));
                }
            }
        }

        public string TraditionalDepthOfCutFormatted => string.Format(DoubleFormat, this.traditionalDepthOfCut);

        public string RctContentMaterialRemovalRateLabel
        {
            get => rctContentMaterialRemovalRateLabel;
            // Setting this label also recalculates. Inside ConvertDisplay that run sees the new
            // unit flag but still-unconverted inputs, and the final CalculateDisplay there
            // replaces its results.
            private set => SetProperty(ref rctContentMaterialRemovalRateLabel, value, CalculateDisplay);
        }

        public double TraditionalMaterialRemovalRate
        {
            get => traditionalMaterialRemovalRate;
            private set
            {
                if (Math.Abs(traditionalMaterialRemovalRate - value) > double.Epsilon)
                {
                    traditionalMaterialRemovalRate = value;
                    this.RaisePropertyChanged(nameof(TraditionalMaterialRemovalRateFormatted));
                }
            }
        }

        public string TraditionalMaterialRemovalRateFormatted => string.Format(DoubleFormat, this.traditionalMaterialRemovalRate);

        public double RctAdjustedFeedPerTooth
        {
            get => rctAdjustedFeedPerTooth;
            private set
            {
                if (Math.Abs(rctAdjustedFeedPerTooth - value) > double.Epsilon)
                {
                    rctAdjustedFeedPerTooth = value;
                    this.RaisePropertyChanged(nameof(RctAdjustedFeedPerToothFormatted));
                }
            }
        }

        public string RctAdjustedFeedPerToothFormatted => string.Format(DoubleFormat, this.rctAdjustedFeedPerTooth);

        /// <summary>
        /// CalculateDisplay copies the conventional spindle speed here, so the two feed rates
        /// differ only through feed per tooth.
        /// </summary>
        public double RctSpindleSpeed
        {
            get => rctSpindleSpeed;
            private set
            {
                if (Math.Abs(rctSpindleSpeed - value) > double.Epsilon)
                {
                    rctSpindleSpeed = value;
                    this.RaisePropertyChanged(nameof(RctSpindleSpeedFormatted));
                }
            }
        }

        public string RctSpindleSpeedFormatted => string.Format(DoubleFormat, this.rctSpindleSpeed);

        public double RctAdjustedFeedRate
        {
            get => rctAdjustedFeedRate;
            private set
            {
                if (Math.Abs(rctAdjustedFeedRate - value) > double.Epsilon)
                {
                    rctAdjustedFeedRate = value;
                    this.RaisePropertyChanged(nameof(RctAdjustedFeedRateFormatted));
                }
            }
        }

        public string RctAdjustedFeedRateFormatted => string.Format(DoubleFormat, this.rctAdjustedFeedRate);

        public double RctWidthOfCutPercentage
        {
            get => rctWidthOfCutPercentage;
            // Feeds the chip-thinning factor in CalculateDisplay, which divides by zero at 0 and
            // 100.
            set => SetProperty(ref rctWidthOfCutPercentage, value, CalculateDisplay);
        }

        public double RctWidthOfCut
        {
            get => rctWidthOfCut;
            private set
            {
                if (Math.Abs(rctWidthOfCut - value) > double.Epsilon)
                {
                    rctWidthOfCut = value;
                    this.RaisePropertyChanged(nameof(RctWidthOfCutFormatted));
                }
            }
        }

        public string RctWidthOfCutFormatted => string.Format(DoubleFormat, this.rctWidthOfCut);

        public double RctDepthOfCutPercentage
        {
            get => rctDepthOfCutPercentage;
            set => SetProperty(ref rctDepthOfCutPercentage, value, CalculateDisplay);
        }

        public double RctDepthOfCut
        {
            get => rctDepthOfCut;
            private set
            {
                if (Math.Abs(rctDepthOfCut - value) > double.Epsilon)
                {
                    rctDepthOfCut = value;
                    this.RaisePropertyChanged(nameof(RctDepthOfCutFormatted));
                }
            }
        }

        public string RctDepthOfCutFormatted => string.Format(DoubleFormat, this.rctDepthOfCut);

        public double RctMaterialRemovalRate
        {
            get => rctMaterialRemovalRate;
            private set
            {
                if (Math.Abs(rctMaterialRemovalRate - value) > double.Epsilon)
                {
                    rctMaterialRemovalRate = value;
                    this.RaisePropertyChanged(nameof(RctMaterialRemovalRateFormatted));
                }
            }
        }

        public string RctMaterialRemovalRateFormatted => string.Format(DoubleFormat, this.rctMaterialRemovalRate);

        public double RctMaterialRemovalRateImprovement
        {
            get => rctMaterialRemovalRateImprovement;
            private set
            {
                if (Math.Abs(rctMaterialRemovalRateImprovement - value) > double.Epsilon)
                {
                    rctMaterialRemovalRateImprovement = value;
                    this.RaisePropertyChanged(nameof(RctMaterialRemovalRateImprovementFormatted));
                }
            }
        }

        /// <summary>
        /// Uses a fixed one-decimal format instead of DoubleFormat, since it is a percentage in
        /// either unit system; 33.333 shows as 33.3.
        /// </summary>
        public string RctMaterialRemovalRateImprovementFormatted => string.Format("{0:0.0}", this.rctMaterialRemovalRateImprovement);

        /// <summary>
        /// Converts the three unit-bearing inputs into the unit IsMetric now names, assuming they
        /// hold the other unit. Each value is rounded through a string, N3 for metric and N4 for
        /// inch, so a round trip need not restore the start value. For example, 0.051 mm returns as
        /// 0.0020 in only because 0.0020079 rounds down.
        /// </summary>
        private void ConvertDisplay()
        {
            // The label setters go through SetProperty, so the page is told about each new
            // caption.
            UnitsLabel = IsMetric ? AppResources.RctContentMetric : AppResources.RctContentInch;
            ToolDiameterLabel = IsMetric ? AppResources.RctContentDiameterMetric : AppResources.RctContentDiameter;
            SurfaceSpeedPerMinuteLabel = IsMetric ? AppResources.RctContentSurfaceSpeedMetric : AppResources.RctContentSurfaceSpeed;
            RctContentMaterialRemovalRateLabel = IsMetric ? AppResources.RctContentMaterialRemovalRateMetric : AppResources.RctContentMaterialRemovalRate;

            // Lets the input setters below announce their converted values so bound entry fields
            // display them; it is cleared again once all three are done.
            allowFireOfOnPropertyChanged = true;

            // 0.375 in × 25.4 = 9.525 mm, formatted "9.525"; in the other direction 9.525 / 25.4 =
            // 0.375, formatted "0.3750".
            var toolDiameterTemp = IsMetric ? toolDiameter * 25.4 : toolDiameter / 25.4;
            var toolDiameterString = toolDiameterTemp.ToString(IsMetric ? "N3" : "N4");
            // N formats insert group separators (400 m/min becomes 1,312.336 ft/min), and
            // double.Parse uses the current culture, so formatting and parsing must keep the same
            // culture.
            ToolDiameter = double.Parse(toolDiameterString);

            // 400 ft/min × 0.3048 = 121.920 m/min; in the other direction 121.92 / 0.3048 =
            // 400.0000 ft/min.
            var surfaceSpeedPerMinuteTemp = IsMetric ? surfaceSpeedPerMinute * FeetToMeterConversion : surfaceSpeedPerMinute / FeetToMeterConversion;
            var surfaceSpeedPerMinuteString = surfaceSpeedPerMinuteTemp.ToString(IsMetric ? "N3" : "N4");
            // Each setter here recalculates while the remaining inputs are still in the old unit,
            // so those intermediate outputs mix units.
            SurfaceSpeedPerMinute = double.Parse(surfaceSpeedPerMinuteString);

            var traditionalFeedPerToothTemp = IsMetric ? traditionalFeedPerTooth * 25.4 : traditionalFeedPerTooth / 25.4;
            var traditionalFeedPerToothString = traditionalFeedPerToothTemp.ToString(IsMetric ? "N3" : "N4");
            TraditionalFeedPerTooth = double.Parse(traditionalFeedPerToothString);

            allowFireOfOnPropertyChanged = false;

            // This is the only recalculation that sees all three inputs in the new unit; the
            // per-setter runs mixed units, and a setter whose rounded value did not change ran
            // none.
            CalculateDisplay();
        }

        private void CalculateDisplay()
        {
            // Set first, so the Formatted notifications raised later in this method format with
            // the new precision.
            DoubleFormat = IsMetric ? "{0:0.000}" : "{0:0.0000}";

            // Inch: 400 × 12 / π / 0.375 ≈ 4074.37 rpm. Metric: 121.92 / π / 9.525 × 1000 gives
            // the same speed, because the factor 1000 turns metres into millimetres. A zero
            // diameter divides by zero.
            TraditionalSpindleSpeed = IsMetric ?
                SurfaceSpeedPerMinute / Math.PI / ToolDiameter * 1000.00 :
                SurfaceSpeedPerMinute * 12.00 / Math.PI / ToolDiameter;

            // 4 flutes × 0.002 in × 4074.37 rpm ≈ 32.595 in/min.
            TraditionalFeedRate = 1.00 * NumberOfFlutes * TraditionalFeedPerTooth * TraditionalSpindleSpeed;

            // Both cut sizes are percentages of the diameter: 0.375 × 50 / 100 = 0.1875 in wide
            // and 0.375 × 25 / 100 = 0.09375 in deep.
            TraditionalWidthOfCut = toolDiameter * TraditionalWidthOfCutPercentage / 100.00;
            TraditionalDepthOfCut = toolDiameter * TraditionalDepthOfCutPercentage / 100.00;

            // 0.09375 × 0.1875 × 32.595 ≈ 0.5730 in³/min. In metric the product is in mm³/min, and
            // dividing by 1000 gives cm³/min.
            TraditionalMaterialRemovalRate = IsMetric ?
                TraditionalDepthOfCut * TraditionalWidthOfCut * TraditionalFeedRate / 1000.00 :
                TraditionalDepthOfCut * TraditionalWidthOfCut * TraditionalFeedRate;

            RctWidthOfCut = toolDiameter * RctWidthOfCutPercentage / 100.00;
            // Feed per tooth is divided by sqrt(1 − (1 − 2·width/diameter)²), which is 1 at 50%
            // width, so the defaults leave it unchanged. At 10% width: 1 − 0.2 = 0.8, 0.8² = 0.64
            // and sqrt(0.36) = 0.6, so 0.002 / 0.6 ≈ 0.003333. At 0% or 100% the root is zero and
            // the result is infinity. Outside that range the root is NaN.
            RctAdjustedFeedPerTooth = traditionalFeedPerTooth / Math.Sqrt(1.00 - Math.Pow(1.00 - 2.00 * RctWidthOfCut / toolDiameter, 2.00));
            RctSpindleSpeed = traditionalSpindleSpeed;
            // At 10% width: 4074.37 × 0.003333 × 4 ≈ 54.32 in/min.
            RctAdjustedFeedRate = RctSpindleSpeed * RctAdjustedFeedPerTooth * NumberOfFlutes;

            RctDepthOfCut = toolDiameter * RctDepthOfCutPercentage / 100.00;
            RctMaterialRemovalRate = IsMetric ?
                RctDepthOfCut * RctWidthOfCut * RctAdjustedFeedRate / 1000.00 :
                RctDepthOfCut * RctWidthOfCut * RctAdjustedFeedRate;

            // With equal percentages on both sides the ratio is 1 and the result 0. With RCT at
            // 10% width and 100% depth against the defaults, 0.7639 / 0.5730 ≈ 1.333, giving 33.3.
            // A zero conventional rate yields infinity or NaN.
            RctMaterialRemovalRateImprovement = (RctMaterialRemovalRate / TraditionalMaterialRemovalRate - 1.00) * 100;
        }
    }
}
