// Stand-in for Prism.Forms (Prism.Core): an ICommand over an Action and an optional can-execute
// test; ObservesProperty re-raises CanExecuteChanged when a view model property changes.
using System;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Windows.Input;

namespace Prism.Commands
{
    public class DelegateCommand : ICommand
    {
        private readonly Action executeMethod;
        private readonly Func<bool> canExecuteMethod;

        public DelegateCommand(Action executeMethod)
            : this(executeMethod, () => true)
        {
        }

        public DelegateCommand(Action executeMethod, Func<bool> canExecuteMethod)
        {
            this.executeMethod = executeMethod ?? throw new ArgumentNullException(nameof(executeMethod));
            this.canExecuteMethod = canExecuteMethod ?? throw new ArgumentNullException(nameof(canExecuteMethod));
        }

        public event EventHandler CanExecuteChanged;

        public bool CanExecute(object parameter)
        {
            return canExecuteMethod();
        }

        public void Execute(object parameter)
        {
            executeMethod();
        }

        public void RaiseCanExecuteChanged()
        {
            // Handlers are invoked directly on the calling thread, whereas Prism's command posts
            // them to the synchronization context captured when it was created.
            CanExecuteChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Raises CanExecuteChanged whenever the property named by the expression (for example
        /// () => Busy) changes on the object that owns it.
        /// </summary>
        public DelegateCommand ObservesProperty<TType>(Expression<Func<TType>> propertyExpression)
        {
            if (!(propertyExpression.Body is MemberExpression member))
            {
                throw new ArgumentException("The expression must name a property, as in () => Property.", nameof(propertyExpression));
            }

            // The owner is evaluated only once, so with () => Model.Name the command keeps
            // watching the Model of this moment. Prism's observer re-attaches when Model is
            // replaced.
            var owner = member.Expression == null
                ? null
                : Expression.Lambda(member.Expression).Compile().DynamicInvoke();

            if (owner is INotifyPropertyChanged notifier)
            {
                var propertyName = member.Member.Name;
                notifier.PropertyChanged += (sender, e) =>
                {
                    if (string.IsNullOrEmpty(e.PropertyName) || e.PropertyName == propertyName)
                    {
                        RaiseCanExecuteChanged();
                    }
                };
            }

            return this;
        }
    }
}
