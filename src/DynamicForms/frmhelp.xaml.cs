/*
 * Help window in which two click handlers, the training guide and the menu options, open local
 * help pages with Process.Start from a Help folder under the executable's directory.
 */
using System.Diagnostics;
using System;
using System.Windows;
using System.Windows.Controls;


namespace DynamicForms
{
    /// <summary>
    /// Interaction logic for frmHelp.xaml
    /// </summary>
    public partial class frmHelp : Window
    {
        public frmHelp()
        {
            InitializeComponent();
        }

        private void DemoVedio_Click(object sender, EventArgs e)
        {

        }

        private void TrainingGuide_Click(object sender, EventArgs e)
        {

            // The path is built by plain string concatenation, so the directory value should have
            // no trailing backslash; the page file name is handed straight to Process.Start.
            Process.Start(SystemClass.General.gblstrExecutableDir + @"\Help\RGHelp-NetHelp\default.htm");
        }

        private void ShortcutKeys_Click(object sender, EventArgs e)
        {

        }

        private void MenuOptions_Click(object sender, EventArgs e)
        {
            // Works the same way as the training guide handler; the space in the folder name is
            // part of the literal path.
            Process.Start(SystemClass.General.gblstrExecutableDir + @"\Help\Menu Options-NetHelp\default.htm");
        }

        private void Concepts_Click(object sender, EventArgs e)
        {

        }

        private void TranActivities_Click(object sender, EventArgs e)
        {

        }

        private void FAQ_Click(object sender, EventArgs e)
        {

        }
    }
}
