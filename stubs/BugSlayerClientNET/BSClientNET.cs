// Stand-in for the BugSlayerClientNET crash-reporting client, which no registry serves: it only
// reports unhandled exceptions through System.Diagnostics.Trace.
using System;
using System.Diagnostics;

namespace BugSlayerClientNET
{
  /// <summary>
  /// Reports the unhandled exceptions of the application domain.
  /// </summary>
  public static class BSClientNET
  {
    /// <summary>
    /// Starts reporting every unhandled exception of the current application domain.
    /// </summary>
    public static void Activate()
    {
      AppDomain.CurrentDomain.UnhandledException += CurrentDomain_UnhandledException;
    }

    private static void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
    {
      Trace.TraceError("Unhandled exception:\n" + e.ExceptionObject);
    }
  }
}
