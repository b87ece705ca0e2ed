// Stand-in for Prism.Commands: DelegateCommand and DelegateCommand<T>.
using System;
using System.Threading.Tasks;
using System.Windows.Input;

namespace Prism.Commands
{
    public class DelegateCommand : ICommand
    {
        readonly Action _execute;

        public DelegateCommand(Action executeMethod)
        {
            _execute = executeMethod ?? throw new ArgumentNullException(nameof(executeMethod));
        }

        public static DelegateCommand FromAsyncHandler(Func<Task> executeMethod) => new DelegateCommand(async () => await executeMethod());

        /// <summary>
        /// Handlers are dropped and CanExecute is always true; Prism's command can take a
        /// can-execute delegate and raise this event.
        /// </summary>
        public event EventHandler CanExecuteChanged { add { } remove { } }

        public bool CanExecute(object parameter) => true;

        public void Execute(object parameter) => _execute();
    }

    public class DelegateCommand<T> : ICommand
    {
        readonly Action<T> _execute;

        public DelegateCommand(Action<T> executeMethod)
        {
            _execute = executeMethod ?? throw new ArgumentNullException(nameof(executeMethod));
        }

        public event EventHandler CanExecuteChanged { add { } remove { } }

        public bool CanExecute(object parameter) => true;

        public void Execute(object parameter) => _execute(parameter is T t ? t : default(T));
    }
}
