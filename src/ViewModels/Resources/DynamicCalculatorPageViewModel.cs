/*
 * Drives a milling calculator: from a chosen material, hardness, rigidity and flute count, plus
 * tool diameter, stick-out, holder clearance, flute length and a spindle speed limit, it derives
 * depth and width of cut, surface speed, RPM, chip load, feed, removal rate, power and torque.
 * Length inputs arrive through the *Result setters in display units and are turned into inch
 * values, and each change reruns CalculateDisplay. CalculateDisplay computes everything in
 * inch-based units, then fills the *Result properties in inch or metric units. Switching IsMetric
 * relabels the page through ConvertDisplay, converts the four length inputs and recalculates. The
 * construction flag keeps setters from recalculating until the constructor has set every input.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using ValmeRia.Localization.Resx;
using ValmeRia.Models;
using ValmeRia.Services;

namespace ValmeRia.ViewModels.Resources
{
    /// <summary>
    /// Each length input is held twice: the *Result property keeps what the user sees in the
    /// current units, and the plain property (ToolDiameter, StickOut, MinHolderClearance,
    /// FluteLength) keeps inches. The calculation methods read only the inch values. The computed
    /// outputs use the same pairing in reverse: the plain property is inch-based and its *Result
    /// twin is filled for display.
    /// </summary>
    public class DynamicCalculatorPageViewModel : ViewModelBase
    {
        /// <summary>
        /// Used only when building SurfaceSpeedResult for metric display.
        /// </summary>
        private const double FeetToMeterConversion = .3048;
        /// <summary>
        /// Millimetres per inch. It multiplies inch lengths and chip loads into millimetres,
        /// divides metric inputs back into inches, and is cubed for the removal rate.
        /// </summary>
        private const double EnglishToMetricConversion = 25.4;
        private const double FootPoundsToNewtonMetersConversion = 1.3558179483314;
        private const double InchPoundsToNewtonMetersConversion = .113;
        /// <summary>
        /// Divides the inch feed rate to give millimetres per minute; dividing by 0.03937008
        /// matches multiplying by 25.4 to within rounding.
        /// </summary>
        private const double InchesPerMillimeter = 0.03937008;
        private const double HpToKWConversion = .7457;
        /// <summary>
        /// The N3 and N4 formats round only the unit-converted inputs in ConvertDisplay; output
        /// text goes through DoubleFormat instead.
        /// </summary>
        private const string FormatThreeDecimalPlaces = "N3";
        private const string FormatFourDecimalPlaces = "N4";

        private readonly ICrossSettingsManager crossSettingsManager;
        /// <summary>
        /// Readonly, so it can be set only in the constructor: true while defaults are assigned and
        /// false for the rest of the object's life. Setters and handlers check it to skip
        /// conversion and recalculation until every input the formulas read has a value.
        /// </summary>
        private readonly bool loading;

        /// <summary>
        /// True only inside ConvertDisplay. While it is set, the four length *Result setters and
        /// MaxRpm raise their own change notice when a unit switch rewrites them; a value pushed by
        /// the view raises none.
        /// </summary>
        private bool allowFireOfOnPropertyChanged;

        /// <summary>
        /// Composite format string read by every *Formatted property: three decimals for metric,
        /// four for inch.
        /// </summary>
        private string doubleFormat;

        private string unitsLabel;

        private string toolDiameterLabel;
        private double toolDiameterResult;

        private string surfaceSpeedLabel;

        private int numberOfFlutes;

        private string stickOutLabel;
        private double stickOutResult;

        private string minHolderClearanceLabel;
        private double minHolderClearanceResult;

        private string fluteLengthLabel;
        private double fluteLengthResult;

        private ObservableCollection<MaterialCode> material;
        private ObservableCollection<RangePicker> hardness;
        private RangePicker brinellHardness;

        private ObservableCollection<RangePicker> rigidity;
        private RangePicker selectedRigidity;

        private string unitHpLabel;
        private double unitHp;

        private string requiredMotorHpLabel;
        private double requiredMotorHp;

        private string requiredSpindleHpLabel;
        private double requiredSpindleHp;

        private string requiredSpindleTorqueLabel;
        private string inchesMillimetersPerMinuteLabel;
        private string targetChipPerToothLabel;
        private string adjustedChipPerToothLabel;
        private string depthOfCutLabel;
        private string widthOfCutLabel;
        private double requiredSpindleTorque;

        private string torqueLabel;
        private double torque;

        private double adjustedCPT;

        private double cutDepthToDiameterRatio;

        private double widthOfCut;

        private double mrr;

        private MaterialCode selectedMaterial;
        private double hard;
        private double soft;
        private double widthOfCutPercentage;
        private double surfaceSpeed;
        private double targetChipPerTooth;
        private double depthOfCut;
        private double inchesPerMinute;
        private int rpm;
        private double machinability;
        private double lengthOfCutHolder;
        private double stickOutRatio;
        private double widthOfCutStickOut;
        private double widthOfCutFactor;
        private double widthOfCutBeforeStickout;
        private double chipPerToothBeforeRigidity;
        private string mrrLabel;
        private double maxRpm;

        /// <summary>
        /// Order matters here. The unit-specific initializer sets rigidity, material, hardness and
        /// both copies of each length input while loading is true, so no setter recalculates.
        /// ConvertDisplay then only sets labels, because its conversion branch is skipped during
        /// loading, and CalculateDisplay produces the first results.
        /// </summary>
        public DynamicCalculatorPageViewModel(ICrossSettingsManager crossSettings)
        {
            crossSettingsManager = crossSettings;
            Title = AppResources.DynamicCalculatorContentTitle;
            loading = true;
            if (IsMetric)
            {
                InitializeMetricUnits();
            }
            else
            {
                InitializeEnglishUnits();
            }

            ConvertDisplay();
            CalculateDisplay();
            loading = false;
        }

        public bool IsMetric
        {
            get => crossSettingsManager.IsMetric;
            // Only a real change is written to the settings manager. ConvertDisplay converts the
            // four displayed length inputs into the new units, and each converted value
            // recalculates. The final CalculateDisplay call also runs when no input changed value,
            // such as a zero input, so the outputs are re-expressed in the new units.
            set
            {
                if (crossSettingsManager.IsMetric != value)
                {
                    crossSettingsManager.IsMetric = value;
                    if (!loading)
                    {
                        ConvertDisplay();
                        CalculateDisplay();
                    }
                }
            }
        }

        public string MaterialRemovalRateLabel
        {
            get => mrrLabel;
            private set => SetProperty(ref mrrLabel, value);
        }

        public string UnitsLabel
        {
            get => unitsLabel;
            private set => SetProperty(ref unitsLabel, value);
        }

        public string ToolDiameterLabel
        {
            get => toolDiameterLabel;
            private set => SetProperty(ref toolDiameterLabel, value);
        }

        public string SurfaceSpeedLabel
        {
            get => surfaceSpeedLabel;
            private set => SetProperty(ref surfaceSpeedLabel, value);
        }

        public string StickOutLabel
        {
            get => stickOutLabel;
            private set => SetProperty(ref stickOutLabel, value);
        }

        public string RequiredSpindleTorqueLabel
        {
            get => requiredSpindleTorqueLabel;
            set => SetProperty(ref requiredSpindleTorqueLabel, value);
        }

        public string InchesMillimetersPerMinuteLabel
        {
            get => inchesMillimetersPerMinuteLabel;
            set => SetProperty(ref inchesMillimetersPerMinuteLabel, value);
        }

        public string TargetChipPerToothLabel
        {
            get => targetChipPerToothLabel;
            set => SetProperty(ref targetChipPerToothLabel, value);
        }

        public string AdjustedChipPerToothLabel
        {
            get => adjustedChipPerToothLabel;
            set => SetProperty(ref adjustedChipPerToothLabel, value);
        }

        public string DepthOfCutLabel
        {
            get => depthOfCutLabel;
            set => SetProperty(ref depthOfCutLabel, value);
        }

        public string WidthOfCutLabel
        {
            get => widthOfCutLabel;
            set => SetProperty(ref widthOfCutLabel, value);
        }

        public string TorqueLabel
        {
            get => torqueLabel;
            set => SetProperty(ref torqueLabel, value);
        }

        public string FluteLengthLabel
        {
            get => fluteLengthLabel;
            private set => SetProperty(ref fluteLengthLabel, value);
        }

        public string MinHolderClearanceLabel
        {
            get => minHolderClearanceLabel;
            private set => SetProperty(ref minHolderClearanceLabel, value);
        }

        public string UnitHpLabel
        {
            get => unitHpLabel;
            private set => SetProperty(ref unitHpLabel, value);
        }

        public string RequiredMotorHpLabel
        {
            get => requiredMotorHpLabel;
            private set => SetProperty(ref requiredMotorHpLabel, value);
        }

        public string RequiredSpindleHpLabel
        {
            get => requiredSpindleHpLabel;
            private set => SetProperty(ref requiredSpindleHpLabel, value);
        }

        public string DoubleFormat
        {
            get => doubleFormat;
            private set => SetProperty(ref doubleFormat, value);
        }

        public double TargetChipPerTooth
        {
            get => targetChipPerTooth;
            private set
            {
                targetChipPerTooth = value;
                RaisePropertyChanged(nameof(TargetChipPerToothFormatted));
            }
        }

        /// <summary>
        /// CalculateDisplay sets the *Result values after the inch setters have raised their
        /// notifications, which bindings handle at once; so CalculateDisplay ends by notifying all
        /// properties, and the bound text shows the new result.
        /// </summary>
        public string TargetChipPerToothFormatted => string.Format(DoubleFormat, TargetChipPerToothResult);

        public double TargetChipPerToothResult { get; private set; }

        public double DepthOfCut
        {
            get => depthOfCut;
            private set
            {
                depthOfCut = value;
                RaisePropertyChanged(nameof(DepthOfCutFormatted));
            }
        }

        public string DepthOfCutFormatted => string.Format(DoubleFormat, DepthOfCutResult);

        public double DepthOfCutResult { get; private set; }

        public double WidthOfCut
        {
            get => widthOfCut;
            private set
            {
                widthOfCut = value;
                RaisePropertyChanged(nameof(WidthOfCutFormatted));
            }
        }

        public string WidthOfCutFormatted => string.Format(DoubleFormat, WidthOfCutResult);

        public double WidthOfCutResult { get; private set; }

        public double SurfaceSpeed
        {
            get => surfaceSpeed;
            private set
            {
                surfaceSpeed = value;
                RaisePropertyChanged(nameof(SurfaceSpeedFormatted));
            }
        }

        public string SurfaceSpeedFormatted => string.Format(DoubleFormat, SurfaceSpeedResult);

        public double SurfaceSpeedResult { get; private set; }

        public double InchesPerMinute
        {
            get => inchesPerMinute;
            private set
            {
                inchesPerMinute = value;
                RaisePropertyChanged(nameof(InchesPerMinuteFormatted));
            }
        }
        public string InchesPerMinuteFormatted => string.Format(DoubleFormat, InchesPerMinuteResult);

        public double InchesPerMinuteResult { get; private set; }

        public double WidthOfCutPercentage
        {
            get => widthOfCutPercentage;
            private set
            {
                widthOfCutPercentage = value;
                RaisePropertyChanged(nameof(WidthOfCutPercentageFormatted));
            }
        }
        public string WidthOfCutPercentageFormatted => string.Format(DoubleFormat, WidthOfCutPercentageResult);

        public double WidthOfCutPercentageResult { get; private set; }

        public double UnitHp
        {
            get => unitHp;
            private set
            {
                unitHp = value;
                RaisePropertyChanged(nameof(UnitHpFormatted));
            }
        }

        public string UnitHpFormatted => string.Format(DoubleFormat, UnitHpResult);

        public double UnitHpResult { get; private set; }

        public double RequiredMotorHp
        {
            get => requiredMotorHp;
            private set
            {
                requiredMotorHp = value;
                RaisePropertyChanged(nameof(RequiredMotorHpFormatted));
            }
        }

        public string RequiredMotorHpFormatted => string.Format(DoubleFormat, RequiredMotorHpResult);

        public double RequiredMotorHpResult { get; private set; }

        public double RequiredSpindleHp
        {
            get => requiredSpindleHp;
            private set
            {
                requiredSpindleHp = value;
                RaisePropertyChanged(nameof(RequiredSpindleHpFormatted));
            }
        }

        public string RequiredSpindleHpFormatted => string.Format(DoubleFormat, RequiredSpindleHpResult);

        public double RequiredSpindleHpResult { get; private set; }

        public double RequiredSpindleTorque
        {
            get => requiredSpindleTorque;
            private set
            {
                requiredSpindleTorque = value;
                RaisePropertyChanged(nameof(RequiredSpindleTorqueFormatted));
            }
        }

        public string RequiredSpindleTorqueFormatted => string.Format(DoubleFormat, RequiredSpindleTorqueResult);

        public double RequiredSpindleTorqueResult { get; private set; }

        public double Torque
        {
            get => torque;
            private set
            {
                torque = value;
                RaisePropertyChanged(nameof(TorqueFormatted));
            }
        }

        public string TorqueFormatted => string.Format(DoubleFormat, TorqueResult);

        public double TorqueResult { get; private set; }

        public double AdjustedChipPerTooth
        {
            get => adjustedCPT;
            private set
            {
                adjustedCPT = value;
                RaisePropertyChanged(nameof(AdjustedChipPerToothFormatted));
            }
        }

        public string AdjustedChipPerToothFormatted => string.Format(DoubleFormat, AdjustedChipPerToothResult);

        public double AdjustedChipPerToothResult { get; private set; }

        public double CutDepthToDiameterRatio
        {
            get => cutDepthToDiameterRatio;
            private set
            {
                cutDepthToDiameterRatio = value;
                RaisePropertyChanged(nameof(CutDepthToDiameterRatioFormatted));
            }
        }

        public string CutDepthToDiameterRatioFormatted => string.Format(DoubleFormat, CutDepthToDiameterRatioResult);

        public double CutDepthToDiameterRatioResult { get; private set; }

        public double MaterialRemovalRate
        {
            get => mrr;
            private set
            {
                mrr = value;
                RaisePropertyChanged(nameof(MaterialRemovalRateFormatted));
            }
        }

        public string MaterialRemovalRateFormatted => string.Format(DoubleFormat, MaterialRemovalRateResult);

        public double MaterialRemovalRateResult { get; private set; }

        /// <summary>
        /// Shares the rpm field with RevolutionsPerMinuteResult, because spindle speed needs no
        /// unit conversion; setting this property notifies the Result name instead of its own.
        /// </summary>
        public int RevolutionsPerMinute
        {
            get => rpm;
            private set
            {
                rpm = value;
                RaisePropertyChanged(nameof(RevolutionsPerMinuteResult));
            }
        }

        /// <summary>
        /// Writes the same rpm field that RevolutionsPerMinute already set, so both names read the
        /// same value.
        /// </summary>
        public int RevolutionsPerMinuteResult
        {
            get => rpm;
            private set => SetProperty(ref rpm, value);
        }

        public double Machinability
        {
            get => machinability;
            private set => SetProperty(ref machinability, value);
        }

        public double StickOutRatio
        {
            get => stickOutRatio;
            private set => SetProperty(ref stickOutRatio, value);
        }

        public double WidthOfCutStickOut
        {
            get => widthOfCutStickOut;
            private set => SetProperty(ref widthOfCutStickOut, value);
        }

        public double WidthOfCutFactor
        {
            get => widthOfCutFactor;
            private set => SetProperty(ref widthOfCutFactor, value);
        }

        public double WidthOfCutBeforeStickout
        {
            get => widthOfCutBeforeStickout;
            private set => SetProperty(ref widthOfCutBeforeStickout, value);
        }

        public double ChipPerToothBeforeRigidity
        {
            get => chipPerToothBeforeRigidity;
            private set => SetProperty(ref chipPerToothBeforeRigidity, value);
        }

        public double LengthOfCutHolder
        {
            get => lengthOfCutHolder;
            private set => SetProperty(ref lengthOfCutHolder, value);
        }

        public double Hard
        {
            get => hard;
            set => SetProperty(ref hard, value);
        }

        public double Soft
        {
            get => soft;
            set => SetProperty(ref soft, value);
        }

        public RangePicker SelectedRigidity
        {
            get => selectedRigidity;
            set
            {
                // A null from the view is dropped and the previous selection stays, so the
                // formulas that read SelectedRigidity.Value keep a value to read. After
                // construction, a new selection recalculates through OnSelectedItemChanged.
                if (value != null)
                {
                    SetProperty(ref selectedRigidity, value, OnSelectedItemChanged);
                }
            }
        }

        public RangePicker SelectedBrinellHardness
        {
            get => brinellHardness;
            set
            {
                // Same null rule as SelectedRigidity. SetHardnessRange also lands here: when the
                // material's default value is not one of the generated steps, FirstOrDefault gives
                // null and the old hardness stays selected.
                if (value != null)
                {
                    SetProperty(ref brinellHardness, value, OnSelectedItemChanged);
                }
            }
        }

        public double ToolDiameterResult
        {
            get => toolDiameterResult;
            set
            {
                // Values that compare exactly equal are ignored, and so is the recalculation; any
                // nonzero difference counts as a change.
                if (Math.Abs(toolDiameterResult - value) > double.Epsilon)
                {
                    toolDiameterResult = value;
                    if (allowFireOfOnPropertyChanged)
                    {
                        RaisePropertyChanged(nameof(ToolDiameterResult));
                    }

                    if (!loading)
                    {
                        // The inch copy comes from the displayed value: in metric mode 12.7 mm
                        // gives 12.7 / 25.4 = 0.5 in, and in inch mode the value is used as is.
                        // CalculateDisplay then reruns the formulas with the new diameter.
                        ToolDiameter = IsMetric ? value / EnglishToMetricConversion : value;
                        CalculateDisplay();
                    }
                }
            }
        }

        /// <summary>
        /// Tool diameter in inches. The ratio formulas divide by it, so a zero diameter gives
        /// infinite or NaN values under double arithmetic.
        /// </summary>
        public double ToolDiameter { get; private set; }

        public int NumberOfFlutes
        {
            get => numberOfFlutes;
            set
            {
                if (numberOfFlutes != value)
                {
                    SetProperty(ref numberOfFlutes, value, OnSelectedItemChanged);
                }
            }
        }

        public double StickOutResult
        {
            get => stickOutResult;
            set
            {
                // Same pattern as ToolDiameterResult: StickOut is the displayed value, divided by
                // 25.4 in metric mode. A change reruns CalculateDisplay, which feeds it into the
                // stick-out ratio and the length-of-cut check.
                if (Math.Abs(stickOutResult - value) > double.Epsilon)
                {
                    stickOutResult = value;
                    if (allowFireOfOnPropertyChanged)
                    {
                        RaisePropertyChanged(nameof(StickOutResult));
                    }

                    if (!loading)
                    {
                        StickOut = IsMetric ? value / EnglishToMetricConversion : value;
                        CalculateDisplay();
                    }
                }
            }
        }

        public double StickOut { get; private set; }

        public double MinHolderClearanceResult
        {
            get => minHolderClearanceResult;
            set
            {
                // Clearance follows the same display-to-inch rule, so 0.0254 mm becomes 0.001 in.
                // It enters the formulas only through CalculateLengthOfCutHolderCheck.
                if (Math.Abs(minHolderClearanceResult - value) > double.Epsilon)
                {
                    minHolderClearanceResult = value;
                    if (allowFireOfOnPropertyChanged)
                    {
                        RaisePropertyChanged(nameof(MinHolderClearanceResult));
                    }

                    if (!loading)
                    {
                        MinHolderClearance = IsMetric ? value / EnglishToMetricConversion : value;
                        CalculateDisplay();
                    }
                }
            }
        }

        public double MinHolderClearance { get; private set; }

        public double FluteLengthResult
        {
            get => fluteLengthResult;
            set
            {
                // Flute length follows the same rule (38.1 mm becomes 1.5 in). It only caps the
                // usable length of cut in CalculateLengthOfCutHolderCheck.
                if (Math.Abs(fluteLengthResult - value) > double.Epsilon)
                {
                    fluteLengthResult = value;
                    if (allowFireOfOnPropertyChanged)
                    {
                        RaisePropertyChanged(nameof(FluteLengthResult));
                    }

                    if (!loading)
                    {
                        FluteLength = IsMetric ? value / EnglishToMetricConversion : value;
                        CalculateDisplay();
                    }
                }
            }
        }

        public double FluteLength { get; private set; }

        public ObservableCollection<MaterialCode> Materials
        {
            get => material;
            set => SetProperty(ref material, value);
        }

        public ObservableCollection<RangePicker> HardnessRange
        {
            get => hardness;
            set => SetProperty(ref hardness, value);
        }

        public ObservableCollection<RangePicker> RigidityRange
        {
            get => rigidity;
            set => SetProperty(ref rigidity, value);
        }

        public MaterialCode SelectedMaterial
        {
            get => selectedMaterial;
            set
            {
                // The change runs OnSelectedMaterialChanged, which rebuilds the hardness choices
                // for the new material before recalculating.
                if (selectedMaterial != value)
                    SetProperty(ref selectedMaterial, value, OnSelectedMaterialChanged);
            }
        }

        public double MaxRpm
        {
            get => maxRpm;
            // The spindle speed limit has no units, so unlike the length inputs it has no inch
            // copy. The surface speed cap and the RPM clamp read it directly.
            set
            {
                if (Math.Abs(maxRpm - value) > double.Epsilon)
                {
                    maxRpm = value;
                    if (allowFireOfOnPropertyChanged)
                    {
                        RaisePropertyChanged(nameof(MaxRpm));
                    }

                    if (!loading)
                    {
                        CalculateDisplay();
                    }
                }
            }
        }

        private void OnSelectedMaterialChanged()
        {
            if (SelectedMaterial is null)
            {
                return;
            }

            if (loading)
            {
                return;
            }

            // The hardness list must be rebuilt first, because CalculateSurfaceSpeed reads
            // SelectedBrinellHardness; an entry from the old material's range would give a speed
            // for the wrong hardness. Setting the new default hardness inside SetHardnessRange can
            // itself recalculate through OnSelectedItemChanged.
            SetHardnessRange();
            CalculateDisplay();
        }

        /// <summary>
        /// Shared change handler for rigidity, hardness and flute count. During construction it
        /// does nothing, so the formulas never run on half-set inputs.
        /// </summary>
        private void OnSelectedItemChanged()
        {
            if (loading)
            {
                return;
            }

            CalculateDisplay();
        }

        private void InitializeMetricUnits()
        {
            DoubleFormat = "{0:0.000}";
            SetRigidityRange();
            CreateMaterials();
            // During loading the *Result setters do not derive the inch copy, so each pair is set
            // explicitly and must agree: 12.7 mm with 0.5 in, 0.0254 mm with 0.001 in, 38.1 mm
            // with 1.5 in.
            ToolDiameterResult = 12.7;
            ToolDiameter = .5;
            NumberOfFlutes = 4;
            StickOutResult = 12.7;
            StickOut = .5;
            MinHolderClearanceResult = .0254;
            MinHolderClearance = .001;
            FluteLengthResult = 38.1;
            FluteLength = 1.5;
            MaxRpm = 20000;
        }

        private void InitializeEnglishUnits()
        {
            DoubleFormat = "{0:0.0000}";
            SetRigidityRange();
            CreateMaterials();
            // The chained assignment sets the inch value first and passes the same 0.5 to the
            // display value, since in inch mode both copies are equal.
            ToolDiameterResult = ToolDiameter = .5;
            NumberOfFlutes = 4;
            StickOutResult = StickOut = .5;
            MinHolderClearanceResult = MinHolderClearance = .001;
            FluteLengthResult = FluteLength = 1.5;
            MaxRpm = 20000;
        }

        private void ConvertDisplay()
        {
            UnitsLabel = IsMetric ? AppResources.RctContentMetric : AppResources.RctContentInch;
            ToolDiameterLabel = IsMetric ? AppResources.DynamicContentDiameterMetric : AppResources.DynamicContentDiameter;
            SurfaceSpeedLabel = IsMetric ? AppResources.RctContentSurfaceSpeedMetric : AppResources.RctContentSurfaceSpeed;
            StickOutLabel = IsMetric ? AppResources.DynamicContentStickOutMetric : AppResources.DynamicContentStickOutInch;
            MinHolderClearanceLabel = IsMetric ? AppResources.DynamicContentMinHolderClearanceMetric : AppResources.DynamicContentMinHolderClearanceInch;
            FluteLengthLabel = IsMetric ? AppResources.DynamicContentFluteLengthMetric : AppResources.DynamicContentFluteLengthInch;
            RequiredSpindleTorqueLabel = IsMetric ? AppResources.DynamicContentRequiredSpindleTorqueMetric : AppResources.DynamicContentRequiredSpindleTorqueInch;
            TorqueLabel = IsMetric ? AppResources.DynamicContentTorqueMetric : AppResources.DynamicContentTorqueInch;
            MaterialRemovalRateLabel = IsMetric ? AppResources.DynamicContentMaterialRemovalRateMetricLabel : AppResources.DynamicContentMaterialRemovalRateInchLabel;
            InchesMillimetersPerMinuteLabel = IsMetric ? AppResources.DynamicContentMillimetersPerMinuteLabel : AppResources.DynamicContentInchesPerMinuteLabel;
            TargetChipPerToothLabel = IsMetric ? AppResources.DynamicContentTargetChipPerToothMetricLabel : AppResources.DynamicContentTargetChipPerToothInchLabel;
            AdjustedChipPerToothLabel = IsMetric ? AppResources.DynamicContentChipPerToothMetricLabel : AppResources.DynamicContentChipPerToothInchLabel;
            DepthOfCutLabel = IsMetric ? AppResources.DynamicContentDepthOfCutMetricLabel : AppResources.DynamicContentDepthOfCutInchLabel;
            WidthOfCutLabel = IsMetric ? AppResources.DynamicContentWidthOfCutMetricLabel : AppResources.DynamicContentWidthOfCutInchLabel;
            UnitHpLabel = IsMetric ? AppResources.DynamicContentUnitHpMetric : AppResources.DynamicContentUnitHpInch;
            RequiredMotorHpLabel = IsMetric ? AppResources.DynamicContentRequiredMotorHpMetric : AppResources.DynamicContentRequiredMotorHpInch;
            RequiredSpindleHpLabel = IsMetric ? AppResources.DynamicContentRequiredSpindleHpMetric : AppResources.DynamicContentRequiredSpindleHpInch;
            // The flag is raised only around the conversions below, so the setters announce the
            // rewritten input values.
            allowFireOfOnPropertyChanged = true;
            if (!loading)
            {
                // IsMetric already holds the new setting, while toolDiameterResult still holds the
                // old display value. Switching to metric multiplies by 25.4 (0.5 in becomes 12.7);
                // switching back divides (12.7 becomes 0.5).
                var toolDiameterTemp = IsMetric ? toolDiameterResult * EnglishToMetricConversion : toolDiameterResult / EnglishToMetricConversion;
                var toolDiameterString = toolDiameterTemp.ToString(IsMetric ? FormatThreeDecimalPlaces : FormatFourDecimalPlaces);
                // Formatting with N3 or N4 and parsing back rounds the converted value to the
                // shown precision, and the setter derives the inch copy from that rounded value:
                // 0.3333 in becomes 8.466 mm and ToolDiameter about 0.33331 in. Group separators
                // the N format may add are accepted by double.Parse's default styles under the
                // same culture.
                ToolDiameterResult = double.Parse(toolDiameterString);
                var stickOutTemp = IsMetric ? stickOutResult * EnglishToMetricConversion : stickOutResult / EnglishToMetricConversion;
                var stickOutString = stickOutTemp.ToString(IsMetric ? FormatThreeDecimalPlaces : FormatFourDecimalPlaces);
                // Each assignment goes through its setter and reruns CalculateDisplay, so a unit
                // switch recalculates once per changed input before the caller's final
                // CalculateDisplay.
                StickOutResult = double.Parse(stickOutString);
                var minHolderClearanceTemp = IsMetric ? minHolderClearanceResult * EnglishToMetricConversion : minHolderClearanceResult / EnglishToMetricConversion;
                var minHolderClearanceString = minHolderClearanceTemp.ToString(IsMetric ? FormatThreeDecimalPlaces : FormatFourDecimalPlaces);
                MinHolderClearanceResult = double.Parse(minHolderClearanceString);
                var fluteLengthTemp = IsMetric ? fluteLengthResult * EnglishToMetricConversion : fluteLengthResult / EnglishToMetricConversion;
                var fluteLengthString = fluteLengthTemp.ToString(IsMetric ? FormatThreeDecimalPlaces : FormatFourDecimalPlaces);
                FluteLengthResult = double.Parse(fluteLengthString);
            }

            allowFireOfOnPropertyChanged = false;
        }

        /// <summary>
        /// Runs every formula in inch-based units in a fixed order, since each step reads
        /// properties set by earlier ones. The stick-out ratio feeds both cut factors, width and
        /// depth feed the chip load, and RPM and chip load feed the feed rate. Feed, width and
        /// depth give the removal rate, then power and torque. Moving a line above its inputs would
        /// make it read the previous run's value.
        /// </summary>
        private void CalculateDisplay()
        {
            // Set again here because the *Formatted getters read it, and a unit switch reaches
            // this method.
            DoubleFormat = IsMetric ? "{0:0.000}" : "{0:0.0000}";
            LengthOfCutHolder = CalculateLengthOfCutHolderCheck();
            Machinability = CalculateMachinability();
            StickOutRatio = CalculateStickOutRatio();
            WidthOfCutStickOut = CalculateWidthOfCutStickOutFactor();
            WidthOfCutFactor = CalculateWidthOfCutFactor();
            WidthOfCutBeforeStickout = CalculateWidthOfCutBeforeStickout();
            ChipPerToothBeforeRigidity = CalculateChipPerToothBeforeRigidity();
            WidthOfCut = CalculateTotalWidthOfCut();
            DepthOfCut = CalculateTotalDepthOfCut();
            SurfaceSpeed = CalculateTrueSurfaceSpeed();
            CutDepthToDiameterRatio = CalculateCutDepthToDiameterRatio();
            TargetChipPerTooth = CalculateTargetChipPerTooth();
            AdjustedChipPerTooth = CalculateAdjustedChipPerTooth();
            RevolutionsPerMinute = CalculateRevolutionsPerMinute();
            InchesPerMinute = CalculateInchesPerMinute();
            WidthOfCutPercentage = CalculateWidthOfCutPercentage();
            MaterialRemovalRate = CalculateMaterialRemovalRate();
            UnitHp = CalculateUnitHp();
            RequiredMotorHp = CalculateRequiredMotorHp();
            RequiredSpindleHp = CalculateRequiredSpindleHp();
            RequiredSpindleTorque = CalculateRequiredSpindleTorque();
            Torque = CalculateTorque();

            // With all inch values set, the *Result copies are filled in display units. In metric
            // mode, lengths and chip loads multiply by 25.4, surface speed by 0.3048 and power by
            // 0.7457. Spindle torque takes the inch-pound factor and Torque the foot-pound factor;
            // ratios, percentages and RPM pass through unchanged.
            if (IsMetric)
            {
                WidthOfCutResult = WidthOfCut * EnglishToMetricConversion;
                DepthOfCutResult = DepthOfCut * EnglishToMetricConversion;
                SurfaceSpeedResult = SurfaceSpeed * FeetToMeterConversion;
                CutDepthToDiameterRatioResult = CutDepthToDiameterRatio;
                TargetChipPerToothResult = TargetChipPerTooth * EnglishToMetricConversion;
                AdjustedChipPerToothResult = AdjustedChipPerTooth * EnglishToMetricConversion;
                // Dividing by inches per millimetre turns the default 26.29 in/min into about
                // 667.8 mm/min.
                InchesPerMinuteResult = InchesPerMinute / InchesPerMillimeter;
                RevolutionsPerMinuteResult = RevolutionsPerMinute;
                WidthOfCutPercentageResult = WidthOfCutPercentage;
                // Cubic inches to cubic centimetres: 25.4³ = 16387.064 mm³ per in³, divided by
                // 1000. The default 0.895 in³/min gives about 14.67 cm³/min.
                MaterialRemovalRateResult = MaterialRemovalRate * Math.Pow(EnglishToMetricConversion, 3) / 1000;
                UnitHpResult = HpToKWConversion * UnitHp;
                RequiredMotorHpResult = HpToKWConversion * RequiredMotorHp;
                RequiredSpindleHpResult = HpToKWConversion * RequiredSpindleHp;
                RequiredSpindleTorqueResult = InchPoundsToNewtonMetersConversion * RequiredSpindleTorque;
                TorqueResult = FootPoundsToNewtonMetersConversion * Torque;
            }
            else
            {
                WidthOfCutResult = WidthOfCut;
                DepthOfCutResult = DepthOfCut;
                SurfaceSpeedResult = SurfaceSpeed;
                CutDepthToDiameterRatioResult = CutDepthToDiameterRatio;
                TargetChipPerToothResult = TargetChipPerTooth;
                AdjustedChipPerToothResult = AdjustedChipPerTooth;
                InchesPerMinuteResult = InchesPerMinute;
                RevolutionsPerMinuteResult = RevolutionsPerMinute;
                WidthOfCutPercentageResult = WidthOfCutPercentage;
                MaterialRemovalRateResult = MaterialRemovalRate;
                UnitHpResult = UnitHp;
                RequiredMotorHpResult = RequiredMotorHp;
                RequiredSpindleHpResult = RequiredSpindleHp;
                RequiredSpindleTorqueResult = RequiredSpindleTorque;
                TorqueResult = Torque;
            }

            RaisePropertyChanged(string.Empty);
        }

        /// <summary>
        /// Gives depth of cut as a percentage of diameter, so it must run after DepthOfCut; the
        /// defaults give 0.499 / 0.5 × 100 = 99.8.
        /// </summary>
        private double CalculateCutDepthToDiameterRatio()
        {
            var dblDiameter = ToolDiameter;
            return DepthOfCut / dblDiameter * 100;
        }

        /// <summary>
        /// Caps the formula depth at the usable length from CalculateLengthOfCutHolderCheck. With
        /// the defaults the formula gives about 0.685 in, so the 0.499 in length wins.
        /// </summary>
        private double CalculateTotalDepthOfCut()
        {
            var dblCut = CalculateDepthOfCut();
            var dblLoc = LengthOfCutHolder;
            return dblCut > dblLoc ? dblLoc : dblCut;
        }

        private void CreateMaterials()
        {
            Materials = InitializeMaterials();
            // The default material is found by its localized name, so the lookup and the list read
            // the same resource string. SetHardnessRange must follow, because the SelectedMaterial
            // handler returns early while loading.
            SelectedMaterial = Materials.FirstOrDefault(h => h.Name == AppResources.MaterialCastIron);
            SetHardnessRange();
        }

        private void SetRigidityRange()
        {
            RigidityRange = new ObservableCollection<RangePicker>();
            // Builds rigidity levels 1 to 6. Only the two ends get the low and high suffixes after
            // their number, and level 1 is selected below.
            for (var i = 1; i <= 6; i++)
            {
                var entry = new RangePicker { Value = i, Display = i.ToString() };
                if (entry.Value == 1)
                {
                    entry.Display += AppResources.DynamicContentLabelLow;
                }

                if (entry.Value == 6)
                {
                    entry.Display += AppResources.DynamicContentLabelHigh;
                }

                RigidityRange.Add(entry);
            }

            SelectedRigidity = RigidityRange.FirstOrDefault();
        }

        private void SetHardnessRange()
        {
            // A new collection replaces the old one, so the bound picker gets a fresh list for the
            // selected material. The locals soft and hard hide the fields behind the Hard and Soft
            // properties, which this method leaves unchanged.
            HardnessRange = new ObservableCollection<RangePicker>();

            var soft = SelectedMaterial.Hardness.Soft;
            var hard = SelectedMaterial.Hardness.Hard;
            var step = SelectedMaterial.Hardness.Step;

            // Soft is included and Hard is excluded: cast iron with 250, 400 and step 5 gives 250,
            // 255 … 395, thirty entries.
            for (var i = soft; i < hard; i += step)
            {
                var entry = new RangePicker { Value = i, Display = i.ToString() };
                HardnessRange.Add(entry);
            }

            // Selects the entry equal to the material's default value, 325 for cast iron.
            SelectedBrinellHardness = HardnessRange.FirstOrDefault(n => n.Value == SelectedMaterial.Hardness.Value);
        }

        private double CalculateRequiredSpindleTorque()
        {
            var dblSpindleHp = RequiredSpindleHp;
            var intRpm = RevolutionsPerMinute;
            // Spindle power times 63030 divided by RPM; metric display scales the result with the
            // inch-pound factor. The defaults give 0.778 × 63030 / 2291 ≈ 21.4. A zero RPM makes
            // this double division infinite or NaN rather than throwing.
            return dblSpindleHp * 63030 / intRpm;
        }

        private double CalculateTotalWidthOfCut()
        {
            return WidthOfCutStickOut * WidthOfCutBeforeStickout;
        }

        private double CalculateTorque()
        {
            // Spindle torque divided by 12, which metric display scales with the foot-pound
            // factor; 21.4 gives about 1.78.
            return RequiredSpindleTorque / 12;
        }

        private double CalculateMaterialRemovalRate()
        {
            // Feed × width × depth: the defaults give 26.29 × 0.0682 × 0.499 ≈ 0.895.
            return InchesPerMinute * WidthOfCut * DepthOfCut;
        }

        private double CalculateRequiredSpindleHp()
        {
            var dblMrr = MaterialRemovalRate;
            var dblUnitHp = UnitHp;
            return dblMrr * dblUnitHp;
        }

        private double CalculateRequiredMotorHp()
        {
            var dblMrr = MaterialRemovalRate;
            var dblUnitHp = UnitHp;
            // Spindle power divided by 0.8, so for the same inputs it is 25% above
            // CalculateRequiredSpindleHp; 0.778 becomes about 0.973.
            return dblMrr * dblUnitHp / .8;
        }

        /// <summary>
        /// Machinability runs from 1.0 (Iso 1) to 6.4 (Iso 10) across the material list, so this
        /// falls from 4.0 to 0.625; cast iron gives 4 / 4.6 ≈ 0.870.
        /// </summary>
        private double CalculateUnitHp()
        {
            var dblMach = Machinability;
            return 4 / dblMach;
        }

        /// <summary>
        /// Width of cut as a percentage of diameter: 0.0682 / 0.5 × 100 ≈ 13.6 with the defaults.
        /// </summary>
        private double CalculateWidthOfCutPercentage()
        {
            var dblWoc = WidthOfCut;
            var dblDia = ToolDiameter;
            return dblWoc / dblDia * 100;
        }

        private double CalculateInchesPerMinute()
        {
            var dblRpt = AdjustedChipPerTooth;
            var intFlutes = NumberOfFlutes;
            var intRpm = RevolutionsPerMinute;
            // Adjusted chip load × flutes × RPM: the defaults give 0.00287 × 4 × 2291 ≈ 26.3. The
            // flute count is read only here.
            return dblRpt * intFlutes * intRpm;
        }

        private int CalculateRevolutionsPerMinute()
        {
            var dblSfa = SurfaceSpeed;
            var dblDiameter = ToolDiameter;
            // The defaults give 300.01 / (0.26179834 × 0.5) ≈ 2291.9.
            var dblRpm = dblSfa / (0.26179834060159823 * dblDiameter);
            // CalculateTrueSurfaceSpeed caps speed using Math.PI / 12, while the divisor above is
            // a slightly smaller literal. A capped speed therefore converts to marginally more
            // than MaxRpm, and this clamp pulls it back. The int cast then truncates, so 2291.9
            // becomes 2291.
            if (dblRpm > MaxRpm)
            {
                dblRpm = MaxRpm;
            }

            return (int)dblRpm;
        }

        private double CalculateSurfaceSpeed()
        {
            var dblSfa = 0.0;
            var intBhn = SelectedBrinellHardness.Value;
            // Each material group uses a straight line in hardness that falls as hardness rises;
            // cast iron at 325 gives −1.3333 × 325 + 733.3333 ≈ 300.01. An Iso outside 1 to 10
            // matches no case and leaves 0.
            switch (SelectedMaterial.Iso)
            {
                case 1:
                    dblSfa = -.2 * intBhn + 190;
                    break;
                case 2:
                    dblSfa = -.35 * intBhn + 197.5;
                    break;
                case 3:
                    dblSfa = -1.5 * intBhn + 600;
                    break;
                case 4:
                    dblSfa = -5 * intBhn + 1650;
                    break;
                case 5:
                    dblSfa = -4 * intBhn + 1500;
                    break;
                case 6:
                    dblSfa = -3.333333334 * intBhn + 1633.3333333334;
                    break;
                case 7:
                    dblSfa = -1.3333 * intBhn + 733.3333;
                    break;
                case 8:
                    dblSfa = -2.2222 * intBhn + 755.5556;
                    break;
                case 9:
                    dblSfa = -7.5 * intBhn + 1725;
                    break;
                case 10:
                    dblSfa = -70 * intBhn + 5700;
                    break;
            }

            return dblSfa;
        }

        private double CalculateSurfaceSpeedCappedMaxSpindleSpeed()
        {
            var dblSpindleSpeed = MaxRpm;
            var dblDiameter = ToolDiameter;
            // The surface speed reachable at MaxRpm: 20000 × 0.5 × π / 12 ≈ 2618 for the defaults.
            return dblSpindleSpeed * dblDiameter * (Math.PI / 12);
        }

        private double CalculateTrueSurfaceSpeed()
        {
            var dblSfa = CalculateSurfaceSpeed();
            var dblSfaMax = CalculateSurfaceSpeedCappedMaxSpindleSpeed();
            // Keeps the smaller of the material speed and the MaxRpm limit, so the defaults keep
            // 300.01. A MaxRpm of 2000 would give 261.8 instead.
            return dblSfa > dblSfaMax ? dblSfaMax : dblSfa;
        }

        private double CalculateTargetChipPerTooth()
        {
            double dblRpt;
            var dblOrpt = CalculateChipPerToothBeforeCutDepthToDiameterFactor();
            var dblCd = CalculateCutDepthToDiameterFactor();
            // Iso 7 (cast iron in the material list) averages the base chip load with its adjusted
            // value; every other group uses base × (1 + factor). Defaults: 0.003648 × 1.0798 / 2 ≈
            // 0.00197.
            if (SelectedMaterial.Iso == 7)
            {
                dblRpt = (dblOrpt + dblOrpt * dblCd) / 2;
            }
            else
            {
                dblRpt = dblOrpt + dblOrpt * (dblCd);
            }

            return dblRpt;
        }

        private double CalculateAdjustedChipPerTooth()
        {
            var dblReg = TargetChipPerTooth;
            var dblRcp = Rcp();
            // Rcp is at most 1, so while it is positive the adjusted load is never below the
            // target. The defaults give 0.00197 / 0.6865 ≈ 0.00287.
            return dblReg / dblRcp;
        }

        private double CalculateStickOutRatio()
        {
            var dblSo = StickOut;
            var dblDia = ToolDiameter;
            var dblSor = dblSo / dblDia;
            // Clamped at 8 so both stick-out polynomials stay positive: at 8 the width factor is
            // about 0.488 and the depth factor about 0.312. The defaults give 0.5 / 0.5 = 1.
            return dblSor > 8 ? 8 : dblSor;
        }

        private double CalculateLengthOfCutHolderCheck()
        {
            var dblMhc = MinHolderClearance;
            var dblSo = StickOut;
            // When the clearance exceeds the stick-out, the clearance itself is returned.
            // Otherwise the result is the smaller of flute length and stick-out minus clearance,
            // so 0.5 − 0.001 = 0.499 beats 1.5.
            if (dblMhc > dblSo)
            {
                return dblMhc;
            }

            var dblLok = dblSo - dblMhc;
            var dblLf = FluteLength;
            return dblLf > dblLok ? dblLok : dblLf;
        }

        private double CalculateDepthOfCut()
        {
            var dblBeforeFactors = CalculateDepthOfCutBeforeAxialContactPointsAndStickoutFactors();
            var dblCaf = CalculateDepthOfCutStickFactor();
            // Base depth times the stick-out factor: 0.6225 × 1.1 ≈ 0.685 with the defaults,
            // before CalculateTotalDepthOfCut caps it.
            return dblBeforeFactors * dblCaf;
        }

        private double Rcp()
        {
            var dblWocFactors = WidthOfCutBeforeStickout * WidthOfCutStickOut;
            var dblDiameter = ToolDiameter;
            // With w the combined width and D the diameter, this is √(1 − (1 − 2w/D)²). A width of
            // D/2 gives 1, and the defaults give √(1 − 0.7271²) ≈ 0.6865. A width above the
            // diameter pushes the square past 1 and the root to NaN; a zero width gives 0.
            return Math.Sqrt(1 - Math.Pow(1 - 2 * (dblWocFactors) / dblDiameter, 2));
        }

        private double Rx3PlusMach()
        {
            var dblMach = Machinability;
            // Rigidity 1–6 times 3, plus machinability. DivideByFive scales this to 0.8–4.88
            // across all material and rigidity choices, and to 1.52 with the defaults.
            return (SelectedRigidity.Value * 3) + dblMach;
        }

        private double DivideByFive()
        {
            return Rx3PlusMach() / 5;
        }

        private double CalculateDepthOfCutFactor()
        {
            var dblDoc = DivideByFive();
            // A quadratic in that scaled value giving depth as a multiple of diameter: 1.52 gives
            // about 1.245, and the top value 4.88 about 3.52.
            return -.0089 * Math.Pow(dblDoc, 2) + .7339 * dblDoc + .15;
        }

        private double CalculateDepthOfCutStickFactor()
        {
            var dblSor = StickOutRatio;
            // Equals 1.1 at the default ratio of 1 and falls as stick-out grows, to about 0.312 at
            // the clamp of 8.
            return 1.2 - .1 * Math.Pow(dblSor, 1.05);
        }

        private double CalculateWidthOfCutFactor()
        {
            var dblMach = Machinability;
            // The fraction of diameter taken as width: from (0.8 + 2.3) / 100 = 0.031 at rigidity
            // 1 with Iso 1, up to 0.1952 at rigidity 6 with Iso 10. The defaults give 0.1138.
            return (SelectedRigidity.Value * .8 + dblMach * 2.3) / 100;
        }

        private double CalculateWidthOfCutStickOutFactor()
        {
            var dblSor = StickOutRatio;
            // About 1.199 at ratio 1, falling to about 0.488 at the clamp of 8.
            return -.0005 * Math.Pow(dblSor, 2) - .0971 * dblSor + 1.2965;
        }

        private double CalculateDepthOfCutBeforeAxialContactPointsAndStickoutFactors()
        {
            var dblDiameter = ToolDiameter;
            var dblDoc = CalculateDepthOfCutFactor();
            // Diameter times the depth factor: 0.5 × 1.245 ≈ 0.6225 with the defaults.
            return dblDiameter * dblDoc;
        }

        private double CalculateWidthOfCutBeforeStickout()
        {
            var dblDiameter = ToolDiameter;
            var dblWoc = WidthOfCutFactor;
            // 0.5 × 0.1138 = 0.0569 with the defaults; CalculateTotalWidthOfCut then multiplies by
            // the stick-out factor, giving about 0.0682.
            return dblDiameter * dblWoc;
        }

        private double CalculateMachinability()
        {
            // Iso 1 to 10 maps to 1.0 up to 6.4; cast iron (Iso 7) gives 4.6.
            return (SelectedMaterial.Iso * .6) + .4;
        }

        private double CalculateChipPerToothBeforeRigidity()
        {
            var dblMach = Machinability;
            var dblDiameter = ToolDiameter;
            // Base chip load from machinability M and diameter D: 0.002·M·D² − 0.002·D² + 0.004·D
            // + 1.5e-5·M^1.5. Defaults: 0.0023 − 0.0005 + 0.002 + 0.00015 ≈ 0.00395.
            return (.002 * dblMach * Math.Pow(dblDiameter, 2)) - (.002 * Math.Pow(dblDiameter, 2)) + (.004 * dblDiameter) + ((3e-5) / 2) * Math.Pow(dblMach, 1.5);
        }

        private double CalculateChipPerToothRigidityFactor()
        {
            var intRig = SelectedRigidity.Value;
            var dblTfr = -.076;
            // Rigidity 1 keeps the flat −0.076. From 2 up the quadratic applies, giving about
            // −0.070 at 2 and 0.246 at 6. Because SetRigidityRange offers whole numbers, the 1.35
            // threshold only separates level 1 from the rest.
            if (intRig > 1.35)
            {
                dblTfr = .0149 * Math.Pow(intRig, 2) - (.0402 * intRig) - .0495;
                return dblTfr;
            }

            return dblTfr;
        }

        private double CalculateChipPerToothBeforeCutDepthToDiameterFactor()
        {
            var dblReg = ChipPerToothBeforeRigidity;
            var dblTfr = CalculateChipPerToothRigidityFactor();
            // Applies the rigidity factor as a fractional change: 0.00395 × (1 − 0.076) ≈ 0.00365
            // at rigidity 1.
            return dblReg + dblReg * dblTfr;
        }

        private double CalculateCutDepthToDiameterRatioAverageWithStickout()
        {
            var dblLoc = LengthOfCutHolder;
            var dblDdr = CutDepthToDiameterRatio;
            // Takes the smaller of the depth-to-diameter percentage and the usable length of cut,
            // then divides by diameter. With the defaults, 99.8 against 0.499 keeps 0.499, giving
            // 0.998.
            var dblUsd = dblDdr > dblLoc ? dblLoc : dblDdr;
            var dblDiameter = ToolDiameter;
            return dblUsd / dblDiameter;
        }

        private double CalculateCutDepthToDiameterFactor()
        {
            var dblDcdr = CalculateCutDepthToDiameterRatioAverageWithStickout();
            var dblCd = 0.0;
            // At 2.15 or more, or for NaN, the factor is 0. Below that the quadratic falls to
            // about 0.0007 at 2.15, so the cutoff meets it almost continuously; the defaults give
            // about 0.0798 at 0.998.
            if (!(dblDcdr < 2.15))
            {
                return dblCd;
            }

            dblCd = .0026 * Math.Pow(dblDcdr, 2) - (.0769 * dblDcdr) + .154;
            return dblCd;
        }

        private double ConvertToRadians(double angle)
        {
            return angle * Math.PI / 180;
        }

        private ObservableCollection<MaterialCode> InitializeMaterials()
        {
            // Each material's Iso number selects its surface speed line, its machinability and
            // whether the cast iron chip load branch applies. Its Hardness supplies the picker
            // range and default. Every default Value lies on a Step from Soft below Hard, so
            // SetHardnessRange always finds it.
            return new ObservableCollection<MaterialCode>
            {
                new MaterialCode
                {
                    Iso = 1, Name = AppResources.MaterialHardAlloys,
                    Hardness = new HardnessRange { Step = 5, Hard = 750, Soft = 450, Value = 600 }
                },
                new MaterialCode
                {
                    Iso = 2, Name = AppResources.MaterialHTHRSA,
                    Hardness = new HardnessRange { Step = 5, Hard = 450, Soft = 350, Value = 400 }
                },
                new MaterialCode
                {
                    Iso = 3, Name = AppResources.MaterialAnnealedHRSA,
                    Hardness = new HardnessRange { Step = 5, Hard = 350, Soft = 300, Value = 325 }
                },
                new MaterialCode
                {
                    Iso = 4, Name = AppResources.MaterialTitanium,
                    Hardness = new HardnessRange { Step = 5, Hard = 300, Soft = 250, Value = 275 }
                },
                new MaterialCode
                {
                    Iso = 5, Name = AppResources.MaterialStainless,
                    Hardness = new HardnessRange { Step = 5, Hard = 300, Soft = 250, Value = 275 }
                },
                new MaterialCode
                {
                    Iso = 6, Name = AppResources.MaterialSteel,
                    Hardness = new HardnessRange { Step = 5, Hard = 400, Soft = 250, Value = 325 }
                },
                new MaterialCode
                {
                    Iso = 7, Name = AppResources.MaterialCastIron,
                    Hardness = new HardnessRange { Step = 5, Hard = 400, Soft = 250, Value = 325 }
                },
                new MaterialCode
                {
                    Iso = 8, Name = AppResources.MaterialCopperAlloy,
                    Hardness = new HardnessRange { Step = 5, Hard = 250, Soft = 150, Value = 200 }
                },
                new MaterialCode
                {
                    Iso = 9, Name = AppResources.MaterialAluminium,
                    Hardness = new HardnessRange { Step = 5, Hard = 150, Soft = 70, Value = 110 }
                },
                new MaterialCode
                {
                    Iso = 10, Name = AppResources.MaterialMagnesium,
                    Hardness = new HardnessRange { Step = 5, Hard = 70, Soft = 60, Value = 65 }
                }
            };
        }
    }
}
