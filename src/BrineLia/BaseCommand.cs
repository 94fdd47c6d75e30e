using System;
using System.Windows.Input;

namespace BrineLia
{
  /// <summary>
  /// A command that runs an action with its parameter.
  /// </summary>
  public class BaseCommand : ICommand
  {
    #region [.Fields.]
    private readonly Action<object> execute;
    private readonly Predicate<object> canExecute;
    #endregion

    #region [.Events.]
    public event EventHandler CanExecuteChanged;
    #endregion

    #region [.Constructor.]
    /// <summary>
    /// A null canExecute means the command can always execute.
    /// </summary>
    public BaseCommand(Action<object> execute, Predicate<object> canExecute)
    {
      this.execute = execute;
      this.canExecute = canExecute;
    }
    #endregion

    #region [.Methods.]
    public bool CanExecute(object parameter)
    {
      return canExecute == null || canExecute(parameter);
    }

    public void Execute(object parameter)
    {
      execute(parameter);
    }
    #endregion
  }
}
