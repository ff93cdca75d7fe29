namespace arinc429.ViewModels
{
    using System;
    using System.Windows.Input;

    /// <summary>
    /// A command whose sole purpose is to relay its functionality to other objects by
    /// invoking delegates. The default return value for the CanExecute method is 'true'.
    /// </summary>
    public class RelayCommand : ICommand
    {
        //
        // Summary:
        //     Occurs when changes occur that affect whether or not the command should execute.
        public event EventHandler CanExecuteChanged
        {
            // Forwarding to CommandManager.RequerySuggested lets WPF re-evaluate CanExecute on its
            // own input and focus events. This class has no method of its own to raise the event.
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
        }

        private Action methodToExecute;
        private Func<bool> canExecuteEvaluator;

        //
        // Summary:
        //     Creates a new command.
        //
        // Parameters:
        //   methodToExecute:
        //     The execution logic.
        //
        //   canExecuteEvaluator:
        //     The execution status logic.
        public RelayCommand(Action methodToExecute, Func<bool> canExecuteEvaluator)
        {
            this.methodToExecute = methodToExecute;
            this.canExecuteEvaluator = canExecuteEvaluator;
        }

        //
        // Summary:
        //     Creates a new command that can always execute.
        //
        // Parameters:
        //   methodToExecute:
        //     The execution logic.
        public RelayCommand(Action methodToExecute)
            : this(methodToExecute, null)
        {
        }

        //
        // Summary:
        //     Defines the method that determines whether the command can execute in its current
        //     state.
        //
        // Parameters:
        //   parameter:
        //     Data used by the command. If the command does not require data to be passed,
        //     this object can be set to null.
        //
        // Returns:
        //     true if this command can be executed; otherwise, false.
        public bool CanExecute(object parameter)
        {
            // A null evaluator, which the one-argument constructor passes, means the command is
            // always enabled.
            if (canExecuteEvaluator == null)
            {
                return true;
            }

            var result = canExecuteEvaluator.Invoke();

            return result;
        }

        //
        // Summary:
        //     Defines the method to be called when the command is invoked.
        //
        // Parameters:
        //   parameter:
        //     Data used by the command. If the command does not require data to be passed,
        //     this object can be set to null.
        public void Execute(object parameter)
        {
            // The parameter is ignored. Neither delegate is null-checked, so a null
            // methodToExecute throws here rather than at construction.
            methodToExecute();
        }
    }
}
