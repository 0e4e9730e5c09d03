/*
 * Loads the parameter tree control from its XAML, then sets the tree's width from the
 * application-wide cell column width resource.
 */
using System.Windows;
using System.Windows.Controls;

using Utils;
using Utils.UI;
using Utils.UI.Wrappers;
using ZWave.BasicApplication;
using ZWave.Devices;
using ZWave.Xml.Application;
using EmulatorFrontendWpf;
using EmulatorFrontendWpf.Properties;

namespace EmulatorFrontendWpf.Controls
{
  public partial class CommandParameterTree : UserControl
  {
    public CommandParameterTree()
    {
      this.InitializeComponent();
      // Must run after InitializeComponent, which creates TestTree.
      this.TestTree.Width = (double)Application.Current.Resources["EditCC_ColumnWidth_Cell"];
    }
  }
  
}
