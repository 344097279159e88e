/*
 * Code-behind for a calculator page that links its named XAML controls to properties of
 * DynamicCalculatorPageViewModel. The constructor builds the controls from XAML. Each later change
 * of binding context reruns SetBindings, which binds each control's text to a view model property
 * named through nameof, so the page shows values from whichever context it now has.
 */
using ValmeRia.ViewModels.Resources;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ValmeRia.Views.Resources
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DynamicCalculatorPage
    {
        public DynamicCalculatorPage()
        {
            // This must run first because it creates the named controls that SetBindings uses;
            // until then those fields are null.
            InitializeComponent();
        }

        protected override void OnBindingContextChanged()
        {
            // The base call runs before SetBindings so the base class handles the new context
            // first.
            base.OnBindingContextChanged();
            SetBindings();
        }

        #region Bindings
        /// <summary>
        /// Each path resolves against the control's inherited binding context. Setting a binding
        /// again on the same property replaces the earlier one, so repeated context changes do not
        /// stack bindings. The ?. operator skips any control that is still null.
        /// </summary>
        private void SetBindings()
        {
            #region Surface Speed
            SurfaceSpeedLabel?.SetBinding(Label.TextProperty,
                nameof(DynamicCalculatorPageViewModel.SurfaceSpeedLabel),
                BindingMode.OneWay);

            // With OneWay, the Entry shows the formatted speed, but text typed into it is not
            // written back to the view model.
            SurfaceSpeedFormatted?.SetBinding(Entry.TextProperty,
                nameof(DynamicCalculatorPageViewModel.SurfaceSpeedFormatted),
                BindingMode.OneWay);
            #endregion Surface Speed

            #region Target Chip per Tooth
            TargetChipPerToothLabel?.SetBinding(Label.TextProperty,
                nameof(DynamicCalculatorPageViewModel.TargetChipPerToothLabel),
                BindingMode.TwoWay);
            #endregion Target Chip per Tooth

            #region Adjusted Chip per Tooth
            AdjustedChipPerToothLabel?.SetBinding(Label.TextProperty,
                nameof(DynamicCalculatorPageViewModel.AdjustedChipPerToothLabel),
                BindingMode.TwoWay);
            #endregion Adjusted Chip per Tooth

            #region Depth of Cut
            DepthOfCutLabel?.SetBinding(Label.TextProperty,
                nameof(DynamicCalculatorPageViewModel.DepthOfCutLabel),
                BindingMode.TwoWay);
            #endregion Depth of Cut

            #region Width of Cut
            WidthOfCutLabel?.SetBinding(Label.TextProperty,
                nameof(DynamicCalculatorPageViewModel.WidthOfCutLabel),
                BindingMode.TwoWay);
            #endregion Width of Cut

            #region Material Removal Rate
            MaterialRemovalRateLabel?.SetBinding(Label.TextProperty,
                nameof(DynamicCalculatorPageViewModel.MaterialRemovalRateLabel),
                BindingMode.OneWay);
            #endregion Material Removal Rate

            #region Unit Hp
            UnitHpLabel?.SetBinding(Label.TextProperty,
                nameof(DynamicCalculatorPageViewModel.UnitHpLabel),
                BindingMode.TwoWay);
            #endregion Unit Hp

            #region Required Motor Hp
            RequiredMotorHpLabel?.SetBinding(Label.TextProperty,
                nameof(DynamicCalculatorPageViewModel.RequiredMotorHpLabel),
                BindingMode.TwoWay);
            #endregion Required Motor Hp

            #region Required Spindle Hp
            RequiredSpindleHpLabel?.SetBinding(Label.TextProperty,
                nameof(DynamicCalculatorPageViewModel.RequiredSpindleHpLabel),
                BindingMode.TwoWay);
            #endregion Required Spindle Hp

            #region Required Spindle Torque
            // OneWay means the torque value only flows from the view model to the label.
            RequiredSpindleTorqueLabel?.SetBinding(Label.TextProperty,
                nameof(DynamicCalculatorPageViewModel.RequiredSpindleTorqueLabel),
                BindingMode.OneWay);
            #endregion Required Spindle Torque

            #region Torque
            TorqueLabel?.SetBinding(Label.TextProperty,
                nameof(DynamicCalculatorPageViewModel.TorqueLabel),
                BindingMode.TwoWay);
            #endregion Torque
        }
        #endregion Bindings
    }
}
