using System;
using System.Windows.Input;

namespace DALRINOR.Common.DB.PCL
{
    /// <summary>A command that models expose to views (buttons, menu items): it runs the given action.</summary>
    public class WinCommand : ICommand
    {
        private readonly Action<object> _Execute;

        public WinCommand(Action<object> execute)
        {
            _Execute = execute ?? throw new ArgumentNullException(nameof(execute));
        }

        public event EventHandler CanExecuteChanged;

        public bool CanExecute(object parameter) => true;

        public void Execute(object parameter) => _Execute(parameter);
    }
}
