/*
 * The tests check Module's three-state tick: setting IsChecked to null flips a decided tick and
 * decides an undecided one as true. IsStateChanged compares the tick with the constructor's value.
 */
using ExtendedLogging.Models;
using Xunit;

namespace ExtendedLogging.Tests
{
  public class ModuleTests
  {
    [Fact]
    public void IsChecked_NullFlipsOrDecides_And_IsStateChanged_ComparesWithInitial()
    {
      var undecided = new Module("a.dll", null);
      Assert.False(undecided.IsStateChanged);
      undecided.IsChecked = null;
      Assert.True(undecided.IsChecked);
      Assert.True(undecided.IsStateChanged);

      var ticked = new Module("b.dll", true);
      ticked.IsChecked = null;
      Assert.False(ticked.IsChecked);
      Assert.True(ticked.IsStateChanged);
      // A second null flips the tick back to true, so the state matches the initial value again.
      ticked.IsChecked = null;
      Assert.True(ticked.IsChecked);
      Assert.False(ticked.IsStateChanged);

      var unticked = new Module("c.dll", false);
      unticked.IsChecked = false;
      Assert.False(unticked.IsStateChanged);
    }
  }
}
