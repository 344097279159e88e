/*
 * Builds a radial chip thinning calculator screen in code as a scrolled two-column grid whose rows
 * are appended one at a time, so each header or field lands on the next row index. The entries and
 * several labels bind by property path to whatever BindingContext the page is given. Input entries
 * keep the Entry default two-way binding, while most computed results bind one-way. The
 * constructor has to build the controls first, then add the two remaining result bindings, then
 * set the resource texts and tap handlers, because each later step uses fields the build creates.
 * Tapping either result label copies the matching entry text to the clipboard and shows a toast.
 */
using System;
using ValmeRia.Localization.Resx;
using ValmeRia.ViewModels.Resources;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ValmeRia.Views.Resources
{
    /// <summary>
    /// Radial chip thinning calculator page.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RctCalculatorPage : ContentPage
    {
        /// <summary>
        /// The units row and the four header rows are kept as named RowDefinition fields and handed
        /// to AddHeader; ordinary field rows are created anonymously in AddField.
        /// </summary>
        private RowDefinition InchMetricSwitch;
        private RowDefinition ToolInformationHeader;
        private RowDefinition TraditionalHeader;
        private RowDefinition RCTHeader;
        private RowDefinition CompHeader;
        /// <summary>
        /// Labels is sized Auto, so it fits the widest label, and Data is Star, so it takes the
        /// rest of the width.
        /// </summary>
        private ColumnDefinition Labels;
        private ColumnDefinition Data;
        private Label ToolInfoHeader;
        private Label ToolDiameterLabel;
        private Entry ToolDiameter;
        private Label SurfaceSpeedPerMinuteLabel;
        private Entry SurfaceSpeedPerMinute;
        private Label NumberOfFlutesLabel;
        private Entry NumberOfFlutes;
        private Label RctContentTraditionalHeader;
        private Label TraditionalFeedPerToothLabel;
        private Entry TraditionalFeedPerTooth;
        private Label TraditionalSpindleSpeedLabel;
        private Entry TraditionalSpindleSpeed;
        private Label TraditionalFeedRateLabel;
        private Entry TraditionalFeedRate;
        private Label TraditionalWidthOfCutPercentageLabel;
        private Entry TraditionalWidthOfCutPercentage;
        private Label TraditionalWidthOfCutFormattedLabel;
        private Entry TraditionalWidthOfCutFormatted;
        private Label TraditionalDepthOfCutPercentageLabel;
        private Entry TraditionalDepthOfCutPercentage;
        private Label TraditionalDepthOfCutFormattedLabel;
        private Entry TraditionalDepthOfCutFormatted;
        private Label TraditionalMaterialRemovalRateFormattedLabel;
        private Entry TraditionalMaterialRemovalRateFormatted;
        private Label RadialChipThinningHeader;
        private Label RctAdjustedFeedPerToothFormattedLabel;
        private Entry RctAdjustedFeedPerToothFormatted;
        private Label RctSpindleSpeedFormattedLabel;
        private Entry RctSpindleSpeedFormatted;
        private Label RctAdjustedFeedRateFormattedLabel;
        private Entry RctAdjustedFeedRateFormatted;
        private Label RctWidthOfCutPercentageLabel;
        private Entry RctWidthOfCutPercentage;
        private Label RctWidthOfCutFormattedLabel;
        private Entry RctWidthOfCutFormatted;
        private Label RctDepthOfCutPercentageLabel;
        private Entry RctDepthOfCutPercentage;
        private Label RctDepthOfCutFormattedLabel;
        private Entry RctDepthOfCutFormatted;
        private Label RctMaterialRemovalRateFormattedLabel;
        private Entry RctMaterialRemovalRateFormatted;
        private Label RctContentComparisonHeader;
        private Label RctMaterialRemovalRateImprovementFormattedLabel;
        private Entry RctMaterialRemovalRateImprovementFormatted;

        /// <summary>
        /// Binds the two result entries to the view model's formatted properties through nameof,
        /// then gives the labels their texts and the two results their copy taps.
        /// </summary>
        public RctCalculatorPage()
        {
            // Must run first, because the two bindings and UpdateFields below dereference the
            // controls it creates.
            InitializeComponent();
            // nameof makes these two paths compile-checked against the view model; they use the
            // default Entry.Text mode, unlike the other results, which are bound OneWay.
            RctMaterialRemovalRateFormatted.SetBinding(Entry.TextProperty, nameof(RctCalculatorPageViewModel.RctMaterialRemovalRateFormatted));
            RctMaterialRemovalRateImprovementFormatted.SetBinding(Entry.TextProperty, nameof(RctCalculatorPageViewModel.RctMaterialRemovalRateImprovementFormatted));
            UpdateFields();
        }

        /// <summary>
        /// Row order follows call order: the units switch takes row 0, ToolInfoHeader spans both
        /// columns on row 1, ToolDiameter sits on row 2, and each later AddHeader or AddField call
        /// appends the next row.
        /// </summary>
        private void InitializeComponent()
        {
            this.SetBinding(TitleProperty, "Title");

            InchMetricSwitch = new RowDefinition { Height = GridLength.Auto };
            ToolInformationHeader = new RowDefinition { Height = GridLength.Auto };
            TraditionalHeader = new RowDefinition { Height = GridLength.Auto };
            RCTHeader = new RowDefinition { Height = GridLength.Auto };
            CompHeader = new RowDefinition { Height = GridLength.Auto };
            Labels = new ColumnDefinition { Width = GridLength.Auto };
            Data = new ColumnDefinition { Width = GridLength.Star };

            var grid = new Grid();
            grid.ColumnDefinitions.Add(Labels);
            grid.ColumnDefinitions.Add(Data);

            var unitsLabel = new Label();
            unitsLabel.SetBinding(Label.TextProperty, "UnitsLabel");
            var metricSwitch = new Switch();
            metricSwitch.SetBinding(Switch.IsToggledProperty, "IsMetric");
            grid.RowDefinitions.Add(InchMetricSwitch);
            grid.Children.Add(unitsLabel, 0, 0);
            grid.Children.Add(metricSwitch, 1, 0);

            ToolInfoHeader = new Label();
            AddHeader(grid, ToolInformationHeader, ToolInfoHeader);

            ToolDiameterLabel = new Label();
            ToolDiameterLabel.SetBinding(Label.TextProperty, "ToolDiameterLabel");
            ToolDiameter = new Entry();
            ToolDiameter.SetBinding(Entry.TextProperty, "ToolDiameter");
            AddField(grid, ToolDiameterLabel, ToolDiameter);

            SurfaceSpeedPerMinuteLabel = new Label();
            SurfaceSpeedPerMinuteLabel.SetBinding(Label.TextProperty, "SurfaceSpeedPerMinuteLabel");
            SurfaceSpeedPerMinute = new Entry();
            SurfaceSpeedPerMinute.SetBinding(Entry.TextProperty, "SurfaceSpeedPerMinute");
            AddField(grid, SurfaceSpeedPerMinuteLabel, SurfaceSpeedPerMinute);

            NumberOfFlutesLabel = new Label();
            NumberOfFlutes = new Entry();
            NumberOfFlutes.SetBinding(Entry.TextProperty, "NumberOfFlutes");
            AddField(grid, NumberOfFlutesLabel, NumberOfFlutes);

            RctContentTraditionalHeader = new Label();
            AddHeader(grid, TraditionalHeader, RctContentTraditionalHeader);

            TraditionalFeedPerToothLabel = new Label();
            TraditionalFeedPerTooth = new Entry();
            TraditionalFeedPerTooth.SetBinding(Entry.TextProperty, "TraditionalFeedPerTooth");
            AddField(grid, TraditionalFeedPerToothLabel, TraditionalFeedPerTooth);

            TraditionalSpindleSpeedLabel = new Label();
            TraditionalSpindleSpeed = new Entry();
            TraditionalSpindleSpeed.SetBinding(Entry.TextProperty, "TraditionalSpindleSpeedFormatted", BindingMode.OneWay);
            AddField(grid, TraditionalSpindleSpeedLabel, TraditionalSpindleSpeed);

            TraditionalFeedRateLabel = new Label();
            TraditionalFeedRate = new Entry();
            TraditionalFeedRate.SetBinding(Entry.TextProperty, "TraditionalFeedRateFormatted", BindingMode.OneWay);
            AddField(grid, TraditionalFeedRateLabel, TraditionalFeedRate);

            TraditionalWidthOfCutPercentageLabel = new Label();
            TraditionalWidthOfCutPercentage = new Entry();
            TraditionalWidthOfCutPercentage.SetBinding(Entry.TextProperty, "TraditionalWidthOfCutPercentage");
            AddField(grid, TraditionalWidthOfCutPercentageLabel, TraditionalWidthOfCutPercentage);

            TraditionalWidthOfCutFormattedLabel = new Label();
            TraditionalWidthOfCutFormatted = new Entry();
            TraditionalWidthOfCutFormatted.SetBinding(Entry.TextProperty, "TraditionalWidthOfCutFormatted", BindingMode.OneWay);
            AddField(grid, TraditionalWidthOfCutFormattedLabel, TraditionalWidthOfCutFormatted);

            TraditionalDepthOfCutPercentageLabel = new Label();
            TraditionalDepthOfCutPercentage = new Entry();
            TraditionalDepthOfCutPercentage.SetBinding(Entry.TextProperty, "TraditionalDepthOfCutPercentage");
            AddField(grid, TraditionalDepthOfCutPercentageLabel, TraditionalDepthOfCutPercentage);

            TraditionalDepthOfCutFormattedLabel = new Label();
            TraditionalDepthOfCutFormatted = new Entry();
            TraditionalDepthOfCutFormatted.SetBinding(Entry.TextProperty, "TraditionalDepthOfCutFormatted", BindingMode.OneWay);
            AddField(grid, TraditionalDepthOfCutFormattedLabel, TraditionalDepthOfCutFormatted);

            TraditionalMaterialRemovalRateFormattedLabel = new Label();
            TraditionalMaterialRemovalRateFormattedLabel.SetBinding(Label.TextProperty, "RctContentMaterialRemovalRateLabel");
            TraditionalMaterialRemovalRateFormatted = new Entry();
            TraditionalMaterialRemovalRateFormatted.SetBinding(Entry.TextProperty, "TraditionalMaterialRemovalRateFormatted", BindingMode.OneWay);
            AddField(grid, TraditionalMaterialRemovalRateFormattedLabel, TraditionalMaterialRemovalRateFormatted);

            RadialChipThinningHeader = new Label();
            AddHeader(grid, RCTHeader, RadialChipThinningHeader);

            RctAdjustedFeedPerToothFormattedLabel = new Label();
            RctAdjustedFeedPerToothFormatted = new Entry();
            RctAdjustedFeedPerToothFormatted.SetBinding(Entry.TextProperty, "RctAdjustedFeedPerToothFormatted", BindingMode.OneWay);
            AddField(grid, RctAdjustedFeedPerToothFormattedLabel, RctAdjustedFeedPerToothFormatted);

            RctSpindleSpeedFormattedLabel = new Label();
            RctSpindleSpeedFormatted = new Entry();
            RctSpindleSpeedFormatted.SetBinding(Entry.TextProperty, "RctSpindleSpeedFormatted", BindingMode.OneWay);
            AddField(grid, RctSpindleSpeedFormattedLabel, RctSpindleSpeedFormatted);

            RctAdjustedFeedRateFormattedLabel = new Label();
            RctAdjustedFeedRateFormatted = new Entry();
            RctAdjustedFeedRateFormatted.SetBinding(Entry.TextProperty, "RctAdjustedFeedRateFormatted", BindingMode.OneWay);
            AddField(grid, RctAdjustedFeedRateFormattedLabel, RctAdjustedFeedRateFormatted);

            RctWidthOfCutPercentageLabel = new Label();
            RctWidthOfCutPercentage = new Entry();
            RctWidthOfCutPercentage.SetBinding(Entry.TextProperty, "RctWidthOfCutPercentage");
            AddField(grid, RctWidthOfCutPercentageLabel, RctWidthOfCutPercentage);

            RctWidthOfCutFormattedLabel = new Label();
            RctWidthOfCutFormatted = new Entry();
            RctWidthOfCutFormatted.SetBinding(Entry.TextProperty, "RctWidthOfCutFormatted", BindingMode.OneWay);
            AddField(grid, RctWidthOfCutFormattedLabel, RctWidthOfCutFormatted);

            RctDepthOfCutPercentageLabel = new Label();
            RctDepthOfCutPercentage = new Entry();
            RctDepthOfCutPercentage.SetBinding(Entry.TextProperty, "RctDepthOfCutPercentage");
            AddField(grid, RctDepthOfCutPercentageLabel, RctDepthOfCutPercentage);

            RctDepthOfCutFormattedLabel = new Label();
            RctDepthOfCutFormatted = new Entry();
            RctDepthOfCutFormatted.SetBinding(Entry.TextProperty, "RctDepthOfCutFormatted", BindingMode.OneWay);
            AddField(grid, RctDepthOfCutFormattedLabel, RctDepthOfCutFormatted);

            RctMaterialRemovalRateFormattedLabel = new Label();
            RctMaterialRemovalRateFormatted = new Entry();
            AddField(grid, RctMaterialRemovalRateFormattedLabel, RctMaterialRemovalRateFormatted);

            RctContentComparisonHeader = new Label();
            AddHeader(grid, CompHeader, RctContentComparisonHeader);

            RctMaterialRemovalRateImprovementFormattedLabel = new Label();
            RctMaterialRemovalRateImprovementFormatted = new Entry();
            AddField(grid, RctMaterialRemovalRateImprovementFormattedLabel, RctMaterialRemovalRateImprovementFormatted);

            Content = new ScrollView { Content = grid };
        }

        /// <summary>
        /// Gives the headers and the field labels their texts (the view model switches only the
        /// unit-bearing labels it holds), and copies a result when its label is tapped.
        /// </summary>
        private void UpdateFields()
        {
            // These texts are read from AppResources once at construction, so unlike the bound
            // labels they do not change when the view model changes.
            ToolInfoHeader.Text = AppResources.RctContentToolInfoHeader;
            NumberOfFlutesLabel.Text = AppResources.RctContentNumberOfFlutes;

            RctContentTraditionalHeader.Text = AppResources.RctContentTraditionalHeader;
            TraditionalFeedPerToothLabel.Text = AppResources.RctContentFeedPerTooth;
            TraditionalSpindleSpeedLabel.Text = AppResources.RctContentSpindleSpeed;
            TraditionalFeedRateLabel.Text = AppResources.RctContentFeedRate;
            TraditionalWidthOfCutPercentageLabel.Text = AppResources.RctContentWidthOfCutPercentage;
            TraditionalWidthOfCutFormattedLabel.Text = AppResources.RctContentWidthOfCut;
            TraditionalDepthOfCutPercentageLabel.Text = AppResources.RctContentDepthOfCutPercentage;
            TraditionalDepthOfCutFormattedLabel.Text = AppResources.RctContentDepthOfCut;

            RadialChipThinningHeader.Text = AppResources.RctContentRadialChipThinningHeader;
            RctAdjustedFeedPerToothFormattedLabel.Text = AppResources.RctContentAdjustedFeedPerTooth;
            RctSpindleSpeedFormattedLabel.Text = AppResources.RctContentSpindleSpeed;
            RctAdjustedFeedRateFormattedLabel.Text = AppResources.RctContentAdjustedFeedRate;
            RctWidthOfCutPercentageLabel.Text = AppResources.RctContentWidthOfCutPercentage;
            RctWidthOfCutFormattedLabel.Text = AppResources.RctContentWidthOfCut;
            RctDepthOfCutPercentageLabel.Text = AppResources.RctContentDepthOfCutPercentage;
            RctDepthOfCutFormattedLabel.Text = AppResources.RctContentDepthOfCut;
            // This label takes its text from RctContentMaterialRemovalRateLabel, the same view
            // model property that both copy handlers test for "loading".
            RctMaterialRemovalRateFormattedLabel.SetBinding(Label.TextProperty, nameof(RctCalculatorPageViewModel.RctContentMaterialRemovalRateLabel));

            RctContentComparisonHeader.Text = AppResources.RctContentComparisonHeader;
            RctMaterialRemovalRateImprovementFormattedLabel.Text = AppResources.RctContentMaterialRemovalRateImprovement;

            // The recognizers are attached to the label controls in column 0, so tapping the
            // label, not the entry, starts the copy.
            var copyRate = new TapGestureRecognizer();
            copyRate.Tapped += OnRctMaterialRemovalRateCopyToClipboardButtonTapped;
            RctMaterialRemovalRateFormattedLabel.GestureRecognizers.Add(copyRate);

            var copyImprovement = new TapGestureRecognizer();
            copyImprovement.Tapped += OnRctMaterialRemovalRateImprovementCopyToClipboardButtonTapped;
            RctMaterialRemovalRateImprovementFormattedLabel.GestureRecognizers.Add(copyImprovement);
        }

        /// <summary>
        /// Appends the given row and spans the header over columns 0 and 1 on that new last row;
        /// the right and bottom bounds are exclusive, so 0..2 covers both columns.
        /// </summary>
        private static void AddHeader(Grid grid, RowDefinition row, Label header)
        {
            grid.RowDefinitions.Add(row);
            int index = grid.RowDefinitions.Count - 1;
            grid.Children.Add(header, 0, 2, index, index + 1);
        }

        /// <summary>
        /// Appends a fresh Auto-height row and puts the label in column 0 and the entry in column
        /// 1; with n rows already present, the pair lands on row n.
        /// </summary>
        private static void AddField(Grid grid, Label label, Entry entry)
        {
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            int index = grid.RowDefinitions.Count - 1;
            grid.Children.Add(label, 0, index);
            grid.Children.Add(entry, 1, index);
        }

        private void OnRctMaterialRemovalRateCopyToClipboardButtonTapped(object sender, EventArgs e)
        {
            // Requires BindingContext to be a RctCalculatorPageViewModel. The copy is skipped
            // while the rate label text contains "loading" in any letter case.
            if (((RctCalculatorPageViewModel) BindingContext).RctContentMaterialRemovalRateLabel.ToLower().Contains("loading")) return;

            // SetTextAsync is not awaited, so the toast below is shown without waiting for the
            // clipboard write to finish.
            Clipboard.SetTextAsync(RctMaterialRemovalRateFormatted.Text);
            DependencyService.Get<Interface.IToast>().MakeToast("Copied Material Removal Rate to clipboard!");
        }

        private void OnRctMaterialRemovalRateImprovementCopyToClipboardButtonTapped(object sender, EventArgs e)
        {
            // This check uses the same rate label as the rate copy, not a label for the
            // improvement, so both copies are blocked or allowed together.
            if (((RctCalculatorPageViewModel)BindingContext).RctContentMaterialRemovalRateLabel.ToLower().Contains("loading")) return;

            Clipboard.SetTextAsync(RctMaterialRemovalRateImprovementFormatted.Text);
            DependencyService.Get<Interface.IToast>().MakeToast("Copied Material Removal Rate Improvement to clipboard!");
        }
    }
}
