// Stand-in for Prism.Forms (Prism.Core): an ICommand over an Action<T>, with the command parameter
// converted to T (null gives default(T)).
using System;
using System.Globalization;
using System.Windows.Input;

namespace Prism.Commands
{
    public class DelegateCommand<T> : ICommand
    {
        private readonly Action<T> executeMethod;
        private readonly Func<T, bool> canExecuteMethod;

        public DelegateCommand(Action<T> executeMethod)
            : this(executeMethod, _ => true)
        {
        }

        public DelegateCommand(Action<T> executeMethod, Func<T, bool> canExecuteMethod)
        {
            this.executeMethod = executeMethod ?? throw new ArgumentNullException(nameof(executeMethod));
            this.canExecuteMethod = canExecuteMethod ?? throw new ArgumentNullException(nameof(canExecuteMethod));
        }

        public event EventHandler CanExecuteChanged;

        public bool CanExecute(object parameter)
        {
            return canExecuteMethod(Convert(parameter));
        }

        public void Execute(object parameter)
        {
            executeMethod(Convert(parameter));
        }

        public void RaiseCanExecuteChanged()
        {
            CanExecuteChanged?.Invoke(this, EventArgs.Empty);
        }

        private static T Convert(object parameter)
        {
            if (parameter == null)
            {
                return default;
            }

            if (parameter is T value)
            {
                return value;
            }

            var target = Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T);
            // Prism's command simply casts with (T)parameter, so a string "3" sent to a
            // DelegateCommand<int?> fails there but is converted here.
            return (T)System.Convert.ChangeType(parameter, target, CultureInfo.InvariantCulture);
        }
    }
}
