/*
 * Gives the setup's view-model property-change notification and delegate-backed button commands.
 * Set compares the old and new values, stores the new one and raises PropertyChanged under the
 * calling property's name. RelayCommand passes Execute and CanExecute to its delegates and raises
 * CanExecuteChanged only when RaiseCanExecuteChanged is called.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace Alvavan.Setup
{
    /// <summary>Minimal INotifyPropertyChanged base for the setup wizard's view-model.</summary>
    public abstract class ObservableObject : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler? PropertyChanged;

        protected void Raise([CallerMemberName] string? name = null)
            => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));

        protected bool Set<T>(ref T field, T value, [CallerMemberName] string? name = null)
        {
            // The static Equals accepts nulls on either side. An unchanged value returns false
            // without raising the event, so bindings see no empty updates.
            if (Equals(field, value)) return false;
            field = value;
            Raise(name);
            return true;
        }
    }

    /// <summary>Minimal <see cref="System.Windows.Input.ICommand"/> for the setup's button bindings.</summary>
    public sealed class RelayCommand : System.Windows.Input.ICommand
    {
        private readonly Action<object?> _execute;
        private readonly Func<object?, bool>? _canExecute;

        public RelayCommand(Action<object?> execute, Func<object?, bool>? canExecute = null)
        {
            _execute = execute;
            _canExecute = canExecute;
        }

        public event EventHandler? CanExecuteChanged;

        /// <summary>
        /// With no predicate, the command is always executable.
        /// </summary>
        public bool CanExecute(object? parameter) => _canExecute?.Invoke(parameter) ?? true;

        public void Execute(object? parameter) => _execute(parameter);

        /// <summary>
        /// Call this after the state that canExecute reads has changed; bindings don't re-query
        /// CanExecute on their own.
        /// </summary>
        public void RaiseCanExecuteChanged() => CanExecuteChanged?.Invoke(this, EventArgs.Empty);
    }
}
