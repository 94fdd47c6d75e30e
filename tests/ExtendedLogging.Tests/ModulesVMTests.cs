/*
 * The tests drive ModulesVM against files in a temporary working directory. Each module name gets
 * up to three copies: one in bin_pure, one in bin_logs and the current copy in the directory root.
 * The tests then check the listed ticks, select and deselect all, apply and dispose. The
 * constructor makes the new directory current before any write, because every path it writes is
 * relative.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ExtendedLogging.ViewModels;
using Xunit;

namespace ExtendedLogging.Tests
{
  /// <summary>
  /// The jobs of the modules window, each in a fresh working directory; one class, because the
  /// working directory belongs to the whole process.
  /// </summary>
  public class ModulesVMTests : IDisposable
  {
    private static readonly DateTime Time = new DateTime(2026, 1, 1, 0, 0, 0, DateTimeKind.Utc);
    private static readonly string Deep = Path.Combine("sub", "deep.dll");
    /// <summary>
    /// Kept so Dispose can make it current again before deleting the temporary tree.
    /// </summary>
    private readonly string oldDir = Directory.GetCurrentDirectory();
    private readonly string dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());

    public ModulesVMTests()
    {
      Directory.CreateDirectory(dir);
      Directory.SetCurrentDirectory(dir);
      // Current copy matches bin_logs by length and time, but not by content.
      Write("logs.dll", "p", "logs", "LOGS");
      // The builds differ by time alone; the current copy matches bin_pure.
      Write("pure.dll", "p", "q", "P");
      // Only the time separates the two builds of pure.dll. The current copy is one character long
      // and stamped with Time, so it matches bin_pure.
      File.SetLastWriteTimeUtc(Path.Combine("bin_logs", "pure.dll"), Time.AddHours(1));
      // The current copy is two characters long, so it matches neither build by length.
      Write("neither.dll", "p", "logs", "xx");
      Write("same.dll", "s", "s", "s");
      // A null build is skipped, so onlypure.dll has no bin_logs copy.
      Write("onlypure.dll", "p", null, "logs");
      Write(Deep, "p", "logs", "LOGS");
    }

    public void Dispose()
    {
      Directory.SetCurrentDirectory(oldDir);
      Directory.Delete(dir, true);
    }

    private static void Write(string name, string pure, string logs, string current)
    {
      // An empty folder puts that copy in the working directory root.
      foreach( var file in new[] { Tuple.Create("bin_pure", pure), Tuple.Create("bin_logs", logs), Tuple.Create("", current) } )
      {
        if( file.Item2 == null )
          continue;
        string path = Path.Combine(file.Item1, name);
        // The full path keeps GetDirectoryName from returning an empty string for a bare name like
        // "logs.dll".
        Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(path)));
        File.WriteAllText(path, file.Item2);
        // Every copy gets one shared time, so only length and content differ unless it is reset
        // later.
        File.SetLastWriteTimeUtc(path, Time);
      }
    }

    [Fact]
    public void Lists_DifferingModules_WithTheirTicks()
    {
      var vm = new ModulesVM();

      var ticks = vm.Modules.ToDictionary(m => m.Name, m => m.IsChecked);
      // same.dll and onlypure.dll are expected to be missing. A null tick means the current copy
      // matches neither build.
      var expected = new Dictionary<string, bool?> { { "logs.dll", true }, { "pure.dll", false }, { "neither.dll", null }, { Deep, true } };
      Assert.Equal(expected.OrderBy(p => p.Key), ticks.OrderBy(p => p.Key));
    }

    [Fact]
    public void SelectAll_And_DeselectAll_TickEveryModule_AndRaiseTheButtonStates()
    {
      var vm = new ModulesVM();
      var raised = new List<string>();
      vm.PropertyChanged += (s, e) => raised.Add(e.PropertyName);

      vm.ChangeSelectAllCommand.Execute("True");
      Assert.All(vm.Modules, m => Assert.True(m.IsChecked));
      Assert.False(vm.IsEnabledSelectAll);
      Assert.True(vm.IsEnabledDeSelectAll);
      Assert.True(vm.IsEnabledApply);
      var names = new[] { "IsEnabledSelectAll", "IsEnabledDeSelectAll", "IsEnabledApply" };
      // Each module raises the three button states in this order.
      Assert.Equal(Enumerable.Repeat(names, vm.Modules.Count).SelectMany(n => n), raised);

      vm.ChangeSelectAllCommand.Execute("False");
      Assert.All(vm.Modules, m => Assert.False(m.IsChecked));
      Assert.True(vm.IsEnabledSelectAll);
      Assert.False(vm.IsEnabledDeSelectAll);
      // The deselect pass adds three more events for each module.
      Assert.Equal(2 * 3 * vm.Modules.Count, raised.Count);
    }

    [Fact]
    public void Apply_CopiesTheChosenBuild_OfChangedModulesOnly()
    {
      var vm = new ModulesVM();
      vm.Modules.Single(m => m.Name == "logs.dll").IsChecked = false;
      // After the swap, logs.dll should get the bin_pure text "p" and pure.dll the bin_logs text
      // "q". The unchanged modules keep their current content.
      vm.Modules.Single(m => m.Name == "pure.dll").IsChecked = true;

      vm.ApplyModules();

      Assert.Equal("p", File.ReadAllText("logs.dll"));
      Assert.Equal("q", File.ReadAllText("pure.dll"));
      Assert.Equal("LOGS", File.ReadAllText(Deep));
      Assert.Equal("xx", File.ReadAllText("neither.dll"));
    }

    [Fact]
    public void Dispose_EmptiesModules_AndDetachesThem()
    {
      var vm = new ModulesVM();
      var module = vm.Modules.First();
      bool raised = false;
      vm.PropertyChanged += (s, e) => raised = true;

      vm.Dispose();
      // Once disposed, a module's change should raise nothing on the view model.
      module.IsChecked = null;

      Assert.Empty(vm.Modules);
      Assert.False(raised);
    }
  }
}
