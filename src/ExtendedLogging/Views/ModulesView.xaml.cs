/*
 * Hosts the module list: it hides the window buttons and icon at construction, applies the
 * selection on Apply, and disposes its DataContext whenever the window closes.
 */
using System.Windows;
using System.Windows.Input;
using BrineLia.SyraRia;
using BugSlayerClientNET;
using ExtendedLogging.ViewModels;

namespace ExtendedLogging.Views
{
  /// <summary>
  /// Interaction logic for ModulesView.xaml
  /// </summary>
  public partial class ModulesView : Window
  {
    public ModulesView()
    {
      InitializeComponent();
      // This must run in the constructor, before SourceInitialized, for the hidder to take effect.
      ButtonsHidder.CreateHidder(this);
    }

    private void Window_PreviewKeyDown(object sender, KeyEventArgs e)
    {
      if( e.Key == Key.Escape )
      {
        Close();
      }
    }

    protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
    {
      // OnClosing runs for Apply, Cancel, Escape and the title bar, so the view model is disposed
      // on every close path.
      if( DataContext is System.IDisposable dispDataContext )
      {
        dispDataContext.Dispose();
      }
      base.OnClosing(e);
    }

    private void Apply_Click(object sender, RoutedEventArgs e)
    {
      if( DataContext is ModulesVM modulesVM )
      {
        // Applying happens before Close, whose OnClosing disposes the view model.
        modulesVM.ApplyModules();
      }
      Close();
    }

    private void Cancel_Click(object sender, RoutedEventArgs e)
    {
      Close();
    }
  }
}
