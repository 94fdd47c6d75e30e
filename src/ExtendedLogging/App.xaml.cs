using System.Threading;
using System.Windows;
using BugSlayerClientNET;
using ExtendedLogging.Properties;
using ExtendedLogging.Views;

namespace ExtendedLogging
{
  /// <summary>
  /// Interaction logic for App.xaml
  /// </summary>
  public partial class App : Application
  {
    #region [.Single Instance.]
    private const string m_Name = "ExtendedLogging";
    private static Mutex _m;    // Not add "new" instance, else after screensaver it will be new and not single
    private static bool IsSingleInstance()
    {
      try
      {
        // Any failure to open the named mutex, not only its absence, is taken to mean this is the
        // first instance.
        Mutex.OpenExisting(m_Name);
      }
      catch
      {
        _m = new Mutex(true, m_Name);
        return true;
      }
      return false;
    }
    #endregion

    private void Application_Startup(object sender, StartupEventArgs e)
    {
      if( IsSingleInstance() )
      {
        BSClientNET.Activate();
        var moduleView = new ModulesView();
        moduleView.Show();
      }
      else
      {
        // A later instance exits without opening a window.
        Shutdown();
      }
    }
  }
}
