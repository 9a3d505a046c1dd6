/*
 * Wraps a delegate as an ICommand that will not run while any command with the same key is
 * running, in any instance, because the set of running keys is static. Execute adds the key,
 * raises CanExecuteChanged, awaits the delegate, then in a finally removes the key and raises the
 * event again, so bound controls disable and re-enable around each run. CanExecute combines the
 * optional predicate with the absence of the key.
 */
using System;
using System.Collections.Concurrent;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.CommunityToolkit.Helpers;

namespace ZennoVex.Helpers
{
    public class LockedCommand : ICommand
    {
        #region Fields

        /// <summary>
        /// Keys of running commands, shared by every instance; only the key matters, and the value
        /// just repeats it.
        /// </summary>
        private static readonly ConcurrentDictionary<string, string> _runedCommands = new ConcurrentDictionary<string, string>();
        private readonly Func<object, bool> _canExecute;
        private readonly Func<object, Task> _execute;
        /// <summary>
        /// Lock key built from the wrapped delegate's declaring type and method name; each
        /// constructor that chains overwrites the value set by the one it calls.
        /// </summary>
        private readonly string _commandName;

        /// <summary>
        /// Static like the lock: a control bound to one instance that asked while another instance
        /// of the same name ran is told to re-query when that run ends.
        /// </summary>
        private static readonly WeakEventManager _weakEventManager = new WeakEventManager();

        #endregion


        #region Constructors

        public LockedCommand(Func<object, Task> execute)
        {
            _execute = execute ?? throw new ArgumentNullException(nameof(execute));
            _commandName = $"{execute.Method.DeclaringType?.FullName}.{execute.Method.Name}";
        }

        public LockedCommand(Action<object> execute) : this(async obj => { execute(obj); })
        {
            if (execute == null) throw new ArgumentNullException(nameof(execute));
            // Replaces the key that the chained constructor derived from the wrapping lambda with
            // one taken from the caller's delegate. The null check can only happen here, because
            // the wrapper lambda itself is never null.
            _commandName = $"{execute.Method.DeclaringType?.FullName}.{execute.Method.Name}";
        }

        public LockedCommand(Action execute) : this(async obj => { execute(); })
        {
            if (execute == null) throw new ArgumentNullException(nameof(execute));
            _commandName = execute.Method.DeclaringType?.FullName + "." + execute.Method.Name;
        }

        public LockedCommand(Func<Task> execute) : this(obj => execute())
        {
            if (execute == null) throw new ArgumentNullException(nameof(execute));
            _commandName = execute.Method.DeclaringType?.FullName + "." + execute.Method.Name;
        }

        public LockedCommand(Func<object, Task> execute, Func<object, bool> canExecute)
            : this(execute)
        {
            _canExecute = canExecute ?? throw new ArgumentNullException(nameof(canExecute));
            _commandName = $"{execute.Method.DeclaringType?.FullName}{execute.Method.Name}";
        }

        public LockedCommand(Func<Task> execute, Func<bool> canExecute)
            : this(o => execute(), o => canExecute())
        {
            if (execute == null) throw new ArgumentNullException(nameof(execute));
            if (canExecute == null) throw new ArgumentNullException(nameof(canExecute));
            // The final key is the bare method name, so its form differs from the keys the other
            // constructors produce.
            _commandName = execute.Method.Name;
        }

        #endregion

        #region Events

        public event EventHandler CanExecuteChanged
        {
            // The manager files this handler under the caller member name, CanExecuteChanged,
            // which is the name ChangeCanExecute raises.
            add { _weakEventManager.AddEventHandler(value); }
            remove { _weakEventManager.RemoveEventHandler(value); }
        }

        #endregion Events

        #region Methods

        public void ChangeCanExecute()
        {
            _weakEventManager.HandleEvent(this, EventArgs.Empty, nameof(CanExecuteChanged));
        }

        public bool CanExecute(object parameter)
        {
            // True while any instance with the same key is inside Execute.
            bool isLocked = _runedCommands.TryGetValue(_commandName, out var _);
            if (_canExecute != null)
                return _canExecute(parameter) && !isLocked;
            return !isLocked;
        }

        public async void Execute(object parameter)
        {
            System.Console.WriteLine("CommandLockerHelper.Execute: " + _commandName);

            // Marks the key as running before the delegate starts, then notifies subscribers so
            // bound controls re-query CanExecute and get false.
            _runedCommands.TryAdd(_commandName, _commandName);
            ChangeCanExecute();
            try
            {
                System.Console.WriteLine("CommandLockerHelper.Reset: " + _commandName);
                if (_execute != null)
                {
                    await _execute(parameter);
                }
            }
            finally
            {
                System.Console.WriteLine("CommandLockerHelper.Set: " + _commandName);
                // Runs even if the delegate throws, so the key is released. The exception then
                // leaves this async void method.
                _runedCommands.TryRemove(_commandName, out var _);
                ChangeCanExecute();
            }
        }

        #endregion Methods
    }
}
