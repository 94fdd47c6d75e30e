using System;
using System.ComponentModel;
using System.Linq.Expressions;

namespace BrineLia
{
  /// <summary>
  /// Raises PropertyChanged with the name of the property that a lambda reads.
  /// </summary>
  public class Notify : INotifyPropertyChanged
  {
    #region [.Events.]
    public event PropertyChangedEventHandler PropertyChanged;
    #endregion

    #region [.Methods.]
    /// <summary>
    /// Returns the name of the member that the lambda reads, e.g. "IsChecked" for () => mod.IsChecked.
    /// </summary>
    public static string GetPropertyName<T>(Expression<Func<T>> property)
    {
      return ((MemberExpression)property.Body).Member.Name;
    }

    protected void OnPropertyChanged<T>(Expression<Func<T>> property)
    {
      PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(GetPropertyName(property)));
    }
    #endregion
  }
}
