/*
 * Base view model that gives each page a Title, which notifies the view when it changes.
 */
using Prism.Mvvm;

namespace ValmeRia.ViewModels
{
    public class ViewModelBase : BindableBase
    {
        private string title;

        public string Title
        {
            get => this.title;
            set => this.SetProperty(ref this.title, value);
        }
    }
}
