/*
 * A checkable list entry that remembers its starting check state, so that IsStateChanged tells
 * whether the user has moved away from it.
 */
using BrineLia;

namespace ExtendedLogging.Models
{
  public class Module : Notify
  {
    private bool? _isCheckedInit;
    private bool? _isChecked;
    private string _name;

    public bool? IsChecked
    {
      get { return _isChecked; }
      set
      {
        // Assigning null toggles the value, with null counted as false: null becomes true, and
        // true becomes false.
        _isChecked = value ?? !(_isChecked ?? false);
        OnPropertyChanged(() => IsChecked);
      }
    }

    public string Name
    {
      get { return _name; }
      set
      {
        _name = value;
        OnPropertyChanged(() => Name);
      }
    }

    public bool IsStateChanged
    {
      // A start of null counts as changed once any value is set.
      get { return IsChecked != _isCheckedInit; }
    }

    public Module(string name, bool? isChecked)
    {
      _isCheckedInit = _isChecked = isChecked;
      OnPropertyChanged(() => IsChecked);
      Name = name;
    }
  }
}
