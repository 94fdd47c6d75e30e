/*
 * Finds files that differ between bin_pure, bin_logs and the working-directory copy, lists them,
 * and copies the variant the user chooses over the current file. The constructor scans the folders
 * recursively through check_dirs. Each added Module gets a handler through CollectionChanged, so
 * its IsChecked changes refresh the three enablement properties. ApplyModules performs the copy,
 * and Dispose empties the list so that every handler is detached.
 */
using System.Linq;
using System.ComponentModel;
using System.Windows.Input;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Diagnostics;
using System.IO;
using System;
using System.Collections.Generic;
using BrineLia;
using ExtendedLogging.Models;
using Forms = System.Windows.Forms;

namespace ExtendedLogging.ViewModels
{
  public class ModulesVM : BaseViewModel
  {
    #region Constants
    private const string ModulePure = "bin_pure";
    private const string ModuleLogs = "bin_logs";
    #endregion

    #region Properties
    public ObservableCollection<Module> Modules { get; set; }
    public bool IsEnabledSelectAll
    {
      // Modules whose state is null are ignored; the property is true when any decided module is
      // unchecked.
      get { return Modules?.Where(m => m.IsChecked.HasValue).Any(m => !m.IsChecked.Value) ?? false; }
    }
    public bool IsEnabledDeSelectAll
    {
      get { return Modules?.Where(m => m.IsChecked.HasValue).Any(m => m.IsChecked.Value) ?? false; }
    }
    public bool IsEnabledApply
    {
      // This is true when Modules is null, and otherwise true once any module differs from its
      // initial state.
      get { return Modules?.Any(m => m.IsStateChanged) ?? true; }
    }
    #endregion

    public ModulesVM()
      : base(null)
    {
      Modules = new ObservableCollection<Module>();
      Modules.CollectionChanged += Modules_CollectionChanged;
      fill_list_view_items();
    }

    private void fill_list_view_items()
    {
      try
      {
        if( !Directory.Exists(ModulePure) || !Directory.Exists(ModuleLogs) )
        {
          Forms.MessageBox.Show("Checking folders bin_pure and bin_logs. Directory not found.");
          return;
        }

        check_dirs(ModulePure, ModuleLogs);
      }
      catch(Exception ex)
      {
        // Asserting false reports the exception message through the trace listeners.
        Trace.Assert(false, "Fill list view exception:\n" + ex.Message);
      }
    }

    private void check_dirs(string pureDir, string logsDir)
    {
      // At the top level the prefix is empty; for pureDir "bin_pure/a/b" it becomes "a/b", and
      // then "a/b/" once the separator is appended, which is where the current copy lives relative
      // to the working directory.
      string relativePath = pureDir == ModulePure ? "" : pureDir.Substring(pureDir.IndexOf(ModulePure) + ModulePure.Length + 1);
      if( relativePath.Length > 0 )
        relativePath += Path.DirectorySeparatorChar;

      // Check files

      List<string> pureFiles = new List<string>(Directory.GetFiles(pureDir));
      List<string> logsFiles = new List<string>();
      foreach( string logsFile in Directory.GetFiles(logsDir) )
      {
        logsFiles.Add((new FileInfo(logsFile)).Name);
      }

      foreach( string pureFile in pureFiles )
      {
        FileInfo pureFileInfo = new FileInfo(pureFile);

        string pureFileName = pureFileInfo.Name;
        // Only files found in both folders and also at the current location are compared.
        if( logsFiles.Contains(pureFileName) )
        {
          if( File.Exists(relativePath + pureFileName) )
          {
            FileInfo logsFileInfo = new FileInfo(Path.Combine(logsDir, pureFileName));
            FileInfo currFileInfo = new FileInfo(relativePath + pureFileName);

            // Two files count as equal when both their length and their last write time in UTC
            // match.
            bool isPureLogsEquals = pureFileInfo.Length == logsFileInfo.Length   && pureFileInfo.LastWriteTimeUtc == logsFileInfo.LastWriteTimeUtc;
            bool isPureCurrEquals = pureFileInfo.Length == currFileInfo.Length   && pureFileInfo.LastWriteTimeUtc == currFileInfo.LastWriteTimeUtc;
            bool isLogsCurrEquals = logsFileInfo.Length == currFileInfo.Length   && logsFileInfo.LastWriteTimeUtc == currFileInfo.LastWriteTimeUtc;
            if( !isPureLogsEquals || !isPureCurrEquals || !isLogsCurrEquals )
            {
              // If pure and logs differ, a current copy that matches logs gives true and one that
              // matches pure gives false; if the current copy matches neither, or pure equals
              // logs, the state is null.
              Modules.Add(new Module(relativePath + pureFileName, !isPureLogsEquals ? (isPureCurrEquals || isLogsCurrEquals ? (bool?)isLogsCurrEquals : null) : null));
            }
          }
        }
      }

      // Check folders

      List<string> pureFolders = new List<string>();
      foreach( string pureFolder in Directory.GetDirectories(pureDir) )
      {
        pureFolders.Add((new FileInfo(pureFolder)).Name);
      }

      // The scan only recurses into subfolders that exist in both trees.
      foreach( string logsFolder in Directory.GetDirectories(logsDir) )
      {
        var logsFolderName = new FileInfo(logsFolder).Name;
        if( pureFolders.Contains(logsFolderName) )
        {
          check_dirs(Path.Combine(pureDir, logsFolderName), Path.Combine(logsDir, logsFolderName));
        }
      }
    }

    public void ApplyModules()
    {
      try
      {
        foreach( var module in Modules )
        {
          if( module.IsStateChanged )
          {
            // The setter never stores null, so a changed module has a value: true copies from
            // bin_logs and false copies from bin_pure.
            string dirOtherModule = Path.Combine(module.IsChecked.Value ? ModuleLogs : ModulePure, module.Name);
            // A missing source is skipped. An exception stops the loop, so the remaining modules
            // stay uncopied, and the error is reported.
            if( File.Exists(dirOtherModule) )
              File.Copy(dirOtherModule, module.Name, true);
          }
        }
      }
      catch(Exception ex)
      {
        Trace.TraceError(ex.Message);
        Forms.MessageBox.Show(ex.Message);
      }
    }

    private void Modules_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
    {
      if( e.OldItems != null )
      {
        foreach( Module module in e.OldItems )
        {
          module.PropertyChanged -= Module_PropertyChanged;
        }
      }

      if( e.NewItems != null )
      {
        foreach( Module module in e.NewItems )
        {
          module.PropertyChanged += Module_PropertyChanged;
        }
      }
    }

    private void Module_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      if( sender is Module mod )
      {
        // Only IsChecked changes trigger the refresh.
        if( e.PropertyName == Notify.GetPropertyName(() => mod.IsChecked) )
        {
          OnPropertyChanged(() => IsEnabledSelectAll);
          OnPropertyChanged(() => IsEnabledDeSelectAll);
          OnPropertyChanged(() => IsEnabledApply);
        }
      }
    }

    #region Select/DeSelect ALL Command
    public ICommand ChangeSelectAllCommand
    {
      // The parameter must parse as a bool string such as "True" or "False"; a new command object
      // is built on each read.
      get { return new BaseCommand(x => { foreach( Module module in Modules ) module.IsChecked = bool.Parse(x.ToString()); }, null); }
    }
    #endregion

    #region IDisposable Members
    public override void Dispose()
    {
      // Removing items one at a time raises CollectionChanged with OldItems, so each module's
      // handler is unhooked before the collection handler itself is removed.
      while( Modules.Any() )
      {
        Modules.Remove(Modules.Last());
      }
      Modules.CollectionChanged -= Modules_CollectionChanged;
    }
    #endregion
  }
}
