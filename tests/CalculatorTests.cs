/*
 * Tests for the radial chip thinning calculator, the dynamic cut calculator and the drill/tap
 * chart page, each reached through the side menu of a freshly started app. The tests read controls
 * by their private field names through reflection (Field, Text) and compare each displayed text
 * with the view model property of the same name (AssertShown), so renaming a field or a property
 * breaks them. Inputs change by setting an entry's Text, a picker's SelectedIndex or a switch's
 * IsToggled. The checks that follow run straight away, so they expect the page to recompute
 * without running the main thread; only Tap and the chart's gestures run it.
 */
using System;
using System.Linq;
using System.Reflection;
using ValmeRia.Gestures;
using ValmeRia.Localization.Resx;
using ValmeRia.Stubs.Phone;
using ValmeRia.ViewModels;
using ValmeRia.ViewModels.Resources;
using ValmeRia.Views.Resources;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xunit;
using static ValmeRia.PageIds;

namespace ValmeRia.Tests
{
    /// <summary>
    /// The radial chip thinning and dynamic cut calculators and the drill/tap chart, opened from the side menu.
    /// </summary>
    public class CalculatorTests
    {
        /// <summary>
        /// Output field names on the dynamic page, each checked by AssertShown against the view
        /// model after every change. For a name such as RevolutionsPerMinuteResult, AssertShown
        /// first looks for RevolutionsPerMinuteResultFormatted and, failing that, the plain name.
        /// </summary>
        private static readonly string[] DynamicOutputs =
        {
            "SurfaceSpeedFormatted", "RevolutionsPerMinuteResult", "InchesPerMinuteFormatted", "TargetChipPerToothFormatted",
            "AdjustedChipPerToothFormatted", "DepthOfCutFormatted", "WidthOfCutFormatted", "WidthOfCutPercentageFormatted",
            "CutDepthToDiameterRatioFormatted", "MaterialRemovalRateFormatted", "UnitHpFormatted", "RequiredMotorHpFormatted",
            "RequiredSpindleHpFormatted", "RequiredSpindleTorqueFormatted", "TorqueFormatted",
        };

        [Fact]
        public void ChipThinningShowsTheDefaultsAndFollowsTheRadialWidth()
        {
            var page = Open<RctCalculatorPage>(CommonPageIds.RctCalculator);
            var model = (RctCalculatorPageViewModel)page.BindingContext;

            // Values and field names are paired by position, because Select keeps the order of the
            // name array.
            Assert.Equal(new[] { "0.375", "400", "4", "0.002", "50", "25", "50", "25" },
                new[] { "ToolDiameter", "SurfaceSpeedPerMinute", "NumberOfFlutes", "TraditionalFeedPerTooth", "TraditionalWidthOfCutPercentage",
                    "TraditionalDepthOfCutPercentage", "RctWidthOfCutPercentage", "RctDepthOfCutPercentage" }.Select(name => Text(page, name)));
            Assert.Equal(AppResources.RctContentSpindleSpeed, Text(page, "TraditionalSpindleSpeedLabel"));
            Assert.Equal(AppResources.RctContentComparisonHeader, Text(page, "RctContentComparisonHeader"));
            Assert.Equal(AppResources.RctContentMaterialRemovalRate, Text(page, "RctMaterialRemovalRateFormattedLabel"));
            // RPM = SFM * 12 / (pi * D); at 50 % width chip thinning changes nothing.
            Assert.Equal((400 * 12 / (Math.PI * 0.375)).ToString("0.0000"), Text(page, "TraditionalSpindleSpeed"));
            // Traditional and RCT widths and depths are equal by default (50 and 25), so both
            // removal rates match and the improvement reads 0.0.
            Assert.Equal("0.0", Text(page, "RctMaterialRemovalRateImprovementFormatted"));
            AssertShown(page, model, "TraditionalSpindleSpeed", "TraditionalFeedRate", "TraditionalWidthOfCutFormatted", "TraditionalDepthOfCutFormatted",
                "TraditionalMaterialRemovalRateFormatted", "RctSpindleSpeedFormatted", "RctAdjustedFeedRateFormatted", "RctWidthOfCutFormatted",
                "RctDepthOfCutFormatted", "RctMaterialRemovalRateFormatted", "RctMaterialRemovalRateImprovementFormatted");
            // Both rates are captured before the width changes, so the checks afterwards can show
            // that only the RCT side moved.
            var traditionalRate = Text(page, "TraditionalMaterialRemovalRateFormatted");
            var rctRate = Text(page, "RctMaterialRemovalRateFormatted");

            // No wait follows, so the RCT outputs are expected to be recomputed as soon as the
            // entry text is set.
            Field<Entry>(page, "RctWidthOfCutPercentage").Text = "10";

            // At 10 % width the chip thins to 0.6 of the feed per tooth: 0.002 / 0.6 per tooth, a fifth of the width, 1/3 of the rate.
            Assert.Equal("0.0033", Text(page, "RctAdjustedFeedPerToothFormatted"));
            // The RCT rate is a third of the traditional one: (1/3 - 1) * 100 = -66.67, shown to
            // one decimal as -66.7.
            Assert.Equal("-66.7", Text(page, "RctMaterialRemovalRateImprovementFormatted"));
            Assert.NotEqual(rctRate, Text(page, "RctMaterialRemovalRateFormatted"));
            // The traditional side does not read the RCT width, so its rate stays as it was.
            Assert.Equal(traditionalRate, Text(page, "TraditionalMaterialRemovalRateFormatted"));
            AssertShown(page, model, "RctAdjustedFeedRateFormatted", "RctWidthOfCutFormatted", "RctMaterialRemovalRateFormatted");
        }

        [Fact]
        public void ChipThinningInMetricConvertsTheInputsAndRelabelsAndConvertsBack()
        {
            var page = Open<RctCalculatorPage>(CommonPageIds.RctCalculator);
            var model = (RctCalculatorPageViewModel)page.BindingContext;
            // The units switch has no field used here. It is found as the only Switch in the grid
            // inside the scroll view, and Single throws if that grid holds none or more than one.
            var units = ((Grid)((ScrollView)page.Content).Content).Children.OfType<Switch>().Single();

            // Metric converts the shown inputs: 0.375 in * 25.4 = 9.525 mm, 400 ft/min * 0.3048 =
            // 121.92 m/min, 0.002 in * 25.4 = 0.0508, shown as 0.051.
            units.IsToggled = true;

            Assert.Equal(new[] { "9.525", "121.92", "0.051" }, new[] { Text(page, "ToolDiameter"), Text(page, "SurfaceSpeedPerMinute"), Text(page, "TraditionalFeedPerTooth") });
            // The units caption is the first child of the grid that holds the switch.
            Assert.Equal(AppResources.RctContentMetric, ((Label)((Grid)units.Parent).Children[0]).Text);
            Assert.Equal(AppResources.RctContentDiameterMetric, Text(page, "ToolDiameterLabel"));
            Assert.Equal(AppResources.RctContentSurfaceSpeedMetric, Text(page, "SurfaceSpeedPerMinuteLabel"));
            Assert.Equal(AppResources.RctContentMaterialRemovalRateMetric, Text(page, "RctMaterialRemovalRateFormattedLabel"));
            // Metric spindle speed is m/min * 1000 / (pi * mm), shown to three decimals, while
            // inch mode shows four.
            Assert.Equal((121.92 * 1000 / (Math.PI * 9.525)).ToString("0.000"), Text(page, "TraditionalSpindleSpeed"));
            AssertShown(page, model, "TraditionalFeedRate", "TraditionalMaterialRemovalRateFormatted", "RctMaterialRemovalRateFormatted");

            // Switching back must give the inch defaults as text, not values worked back from the
            // rounded metric ones.
            units.IsToggled = false;

            Assert.Equal(new[] { "0.375", "400", "0.002" }, new[] { Text(page, "ToolDiameter"), Text(page, "SurfaceSpeedPerMinute"), Text(page, "TraditionalFeedPerTooth") });
            Assert.Equal(AppResources.RctContentDiameter, Text(page, "ToolDiameterLabel"));
            Assert.Equal((400 * 12 / (Math.PI * 0.375)).ToString("0.0000"), Text(page, "TraditionalSpindleSpeed"));
        }

        [Fact]
        public void TappingAChipThinningResultCopiesItAndSaysSo()
        {
            var page = Open<RctCalculatorPage>(CommonPageIds.RctCalculator);
            // A width of 20 % makes the improvement differ from 0.0, which the check below relies
            // on.
            Field<Entry>(page, "RctWidthOfCutPercentage").Text = "20";

            // The tap goes to the caption label, not to the value. Tap waits until a new toast
            // appears.
            Tap(Field<Label>(page, "RctMaterialRemovalRateFormattedLabel"));
            // Clipboard.Copied collects each copied text, so its last entry is the one this tap
            // copied.
            Assert.Equal(Text(page, "RctMaterialRemovalRateFormatted"), Clipboard.Copied.Last());
            Assert.Equal("Copied Material Removal Rate to clipboard!", Phone.Toasts.Last());

            Tap(Field<Label>(page, "RctMaterialRemovalRateImprovementFormattedLabel"));
            Assert.Equal(Text(page, "RctMaterialRemovalRateImprovementFormatted"), Clipboard.Copied.Last());
            // This rules out a copy of the 0.0 that is shown before any width change.
            Assert.NotEqual("0.0", Clipboard.Copied.Last());
            Assert.Equal("Copied Material Removal Rate Improvement to clipboard!", Phone.Toasts.Last());
        }

        [Fact]
        public void DynamicCutShowsCastIronAndFollowsEachChoiceAtOnce()
        {
            var page = Open<DynamicCalculatorPage>(CommonPageIds.DynamicCalculator);
            var model = (DynamicCalculatorPageViewModel)page.BindingContext;
            var material = Field<Picker>(page, "SelectedMaterial");
            var hardness = Field<Picker>(page, "SelectedBrinellHardness");
            var rigidity = Field<Picker>(page, "SelectedRigidity");

            // Default picks: cast iron, 325 HB, and the rigidity item made of "1" followed by the
            // low label.
            Assert.Equal(AppResources.MaterialCastIron, material.Items[material.SelectedIndex]);
            Assert.Equal("325", hardness.Items[hardness.SelectedIndex]);
            Assert.Equal("1" + AppResources.DynamicContentLabelLow, rigidity.Items[rigidity.SelectedIndex]);
            Assert.Equal(new[] { "0.5", "4", "0.5", "0.001", "1.5", "20000" },
                new[] { "ToolDiameterResult", "NumberOfFlutes", "StickOutResult", "MinHolderClearanceResult", "FluteLengthResult", "MaxRpm" }.Select(name => Text(page, name)));
            Assert.Equal(AppResources.DynamicContentDiameter, Text(page, "ToolDiameterLabel"));
            Assert.Equal(AppResources.DynamicContentTorqueInch, Text(page, "TorqueLabel"));
            // Cast iron at 325 HB: -1.3333 * 325 + 733.3333 ft/min, and rpm = SFM * 12 / (pi * D).
            Assert.Equal((-1.3333 * 325 + 733.3333).ToString("0.0000"), Text(page, "SurfaceSpeedFormatted"));
            // Worked through: -1.3333 * 325 + 733.3333 = 300.0108 ft/min, then 300.0108 * 12 / (pi
            // * 0.5) is about 2291.9, truncated by the int cast to 2291.
            Assert.Equal(((int)((-1.3333 * 325 + 733.3333) * 12 / (Math.PI * 0.5))).ToString(), Text(page, "RevolutionsPerMinuteResult"));
            AssertShown(page, model, DynamicOutputs);

            // Takes the texts of the listed outputs, applies the choice, requires each of them to
            // change, and then checks every output against the model again. Outputs that are not
            // listed may change or stay the same.
            void Changes(Action choose, params string[] changed)
            {
                var before = changed.Select(name => Text(page, name)).ToArray();
                choose();
                Assert.All(changed.Zip(before), output => Assert.NotEqual(output.Second, Text(page, output.First)));
                AssertShown(page, model, DynamicOutputs);
            }

            // Steel is found by its resource name, so the test works in any culture the resources
            // cover.
            Changes(() => material.SelectedIndex = material.Items.IndexOf(AppResources.MaterialSteel), "SurfaceSpeedFormatted", "UnitHpFormatted", "WidthOfCutFormatted");
            Assert.Equal(AppResources.MaterialSteel, model.SelectedMaterial.Name);
            // The first hardness item, whatever its value, has to change the surface speed and the
            // removal rate.
            Changes(() => hardness.SelectedIndex = 0, "SurfaceSpeedFormatted", "MaterialRemovalRateFormatted");
            // The sixth rigidity item changes width of cut, target chip load and torque.
            Changes(() => rigidity.SelectedIndex = 5, "WidthOfCutFormatted", "TargetChipPerToothFormatted", "TorqueFormatted");
            // The adjusted chip load is the target one (after rigidity and depth) thinned by the radial engagement.
            var thinning = Math.Sqrt(1 - Math.Pow(1 - 2 * model.WidthOfCut / model.ToolDiameter, 2));
            // Worked example: a width of 0.1 * D gives 1 - 0.2 = 0.8, then sqrt(1 - 0.64) = 0.6,
            // the same factor the chip thinning test uses. The model must match this formula to 12
            // decimal places.
            Assert.Equal(model.TargetChipPerTooth / thinning, model.AdjustedChipPerTooth, 12);
            // A larger diameter lowers the rpm and changes the width of cut and the removal rate
            // that depend on it.
            Changes(() => Field<Entry>(page, "ToolDiameterResult").Text = "0.625", "RevolutionsPerMinuteResult", "WidthOfCutFormatted", "MaterialRemovalRateFormatted");
        }

        [Fact]
        public void DynamicCutInMetricConvertsTheInputsAndRelabels()
        {
            var page = Open<DynamicCalculatorPage>(CommonPageIds.DynamicCalculator);
            var model = (DynamicCalculatorPageViewModel)page.BindingContext;

            // On this page the units switch is a named field, IsMetric.
            Field<Switch>(page, "IsMetric").IsToggled = true;

            // 0.5 in gives 12.7 mm, 0.001 in gives 0.0254 shown as 0.025, and 1.5 in gives 38.1
            // mm. Max rpm has no unit to convert and stays 20000.
            Assert.Equal(new[] { "12.7", "12.7", "0.025", "38.1", "20000" },
                new[] { "ToolDiameterResult", "StickOutResult", "MinHolderClearanceResult", "FluteLengthResult", "MaxRpm" }.Select(name => Text(page, name)));
            // The dynamic page reuses the chip thinning page's metric caption.
            Assert.Equal(AppResources.RctContentMetric, Text(page, "UnitsLabel"));
            Assert.Equal(AppResources.DynamicContentDiameterMetric, Text(page, "ToolDiameterLabel"));
            Assert.Equal(AppResources.RctContentSurfaceSpeedMetric, Text(page, "SurfaceSpeedLabel"));
            Assert.Equal(AppResources.DynamicContentMillimetersPerMinuteLabel, Text(page, "InchesMillimetersPerMinuteLabel"));
            Assert.Equal(AppResources.DynamicContentMaterialRemovalRateMetricLabel, Text(page, "MaterialRemovalRateLabel"));
            Assert.Equal(AppResources.DynamicContentTorqueMetric, Text(page, "TorqueLabel"));
            // ft/min to m/min: times 0.3048, shown to three decimals.
            Assert.Equal(((-1.3333 * 325 + 733.3333) * 0.3048).ToString("0.000"), Text(page, "SurfaceSpeedFormatted"));
            AssertShown(page, model, DynamicOutputs);
        }

        [Fact]
        public void DrillTapChartOpensInThePinchToZoomContainer()
        {
            var page = Open<DrillTapChartPage>(CommonPageIds.DrillTapChart);

            // The zoom container is the single PinchToZoomContainer among the page grid's
            // children, and the chart image is its content.
            var zoom = ((Grid)page.Content).Children.OfType<PinchToZoomContainer>().Single();
            var chart = Assert.IsType<Image>(zoom.Content);
            Assert.Equal("drilltapchart2020.png", Assert.IsType<FileImageSource>(chart.Source).File);
            Assert.Equal(AppResources.MenuDrillTapChart, page.Title);

            // The phone lays the page out; a pinch zooms the chart alone, and a pan past its left
            // edge springs back to the edge when released.
            page.Layout(new Rectangle(0, 0, 411, 683));
            // The recognizers are cast to their controller interfaces so the test can send gesture
            // events directly.
            var pinch = (IPinchGestureController)zoom.GestureRecognizers.OfType<PinchGestureRecognizer>().Single();
            var pan = (IPanGestureController)zoom.GestureRecognizers.OfType<PanGestureRecognizer>().Single();
            // Runs the main thread until the container's ScaleTo and the chart's TranslateTo
            // animations have finished.
            void Settle() => Phone.RunUntil(() => !zoom.AnimationIsRunning("ScaleTo") && !chart.AnimationIsRunning("TranslateTo"));
            // The pinch origin is given relative to the container, so 0.5, 0.5 is its centre.
            pinch.SendPinchStarted(zoom, new Point(0.5, 0.5));
            pinch.SendPinch(zoom, 1.5, new Point(0.5, 0.5));
            Settle();
            pinch.SendPinchEnded(zoom);
            Settle();
            // The scale lands on the chart while the container stays at 1.0.
            Assert.Equal((1.5, 1.0), (chart.Scale, zoom.Scale));

            pan.SendPanStarted(zoom, 1);
            // A pan of 1000 to the right pulls the chart's left edge well inside the view.
            pan.SendPan(zoom, 1000, 0, 1);
            Settle();
            pan.SendPanCompleted(zoom, 1);
            Settle();
            // After release the translation snaps back to 0, the left edge.
            Assert.Equal(0, chart.TranslationX);
        }

        /// <summary>
        /// Harness.Open starts a fresh app, taps the menu item and waits for TPage. Shown then
        /// returns the current page, cast to TPage.
        /// </summary>
        private static TPage Open<TPage>(CommonPageIds id) where TPage : Page
        {
            return (TPage)Harness.Shown(Harness.Open<TPage>(id));
        }

        /// <summary>
        /// A control of the page by its field name (x:Name, or the field the page builds in code).
        /// </summary>
        private static T Field<T>(Page page, string name) =>
            (T)page.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(page);

        /// <summary>
        /// Only Entry and Label fields have text here. Any other type throws. A null field also
        /// matches var, and the message then ends with "is a " and no type name.
        /// </summary>
        private static string Text(Page page, string name) => Field<object>(page, name) switch
        {
            Entry entry => entry.Text,
            Label label => label.Text,
            var other => throw new ArgumentException(name + " is a " + other?.GetType().Name),
        };

        /// <summary>
        /// Each named field shows the view model's value of the same name (the RCT page names its
        /// spindle speed and feed rate entries without "Formatted").
        /// </summary>
        private static void AssertShown(Page page, object model, params string[] names)
        {
            foreach (var name in names)
            {
                // name + "Formatted" is tried first, so a formatted property wins over a plain one
                // of the same base name. If neither exists, property is null and the test fails at
                // GetValue.
                var property = model.GetType().GetProperty(name + "Formatted") ?? model.GetType().GetProperty(name);
                // The model value is compared through ToString, so the shown text must match its
                // default string form exactly.
                Assert.Equal(property.GetValue(model).ToString(), Text(page, name));
            }
        }

        private static void Tap(View view)
        {
            // The count is taken before the tap so that the wait below ends only on a toast raised
            // by this tap.
            var count = Phone.Toasts.Count;
            ((TapGestureRecognizer)view.GestureRecognizers.Single()).SendTapped(view);
            Phone.RunUntil(() => Phone.Toasts.Count > count);
        }
    }
}
