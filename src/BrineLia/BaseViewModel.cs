using System;

namespace BrineLia
{
  /// <summary>
  /// Base of the view models: knows its parent view model and is disposed with its view.
  /// </summary>
  public class BaseViewModel : Notify, IDisposable
  {
    #region [.Properties.]
    protected BaseViewModel ParentViewModel { get; private set; }
    #endregion

    #region [.Constructor.]
    protected BaseViewModel(BaseViewModel parentViewModel)
    {
      ParentViewModel = parentViewModel;
    }
    #endregion

    #region IDisposable Members
    public virtual void Dispose()
    {
    }
    #endregion
  }
}
