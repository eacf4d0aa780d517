// The Signals tab's shortcut buttons, the units tables of the air-conditioning forms and the
// opening of an OCPP project, run through the program's own forms.
using System;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using QuameTix.Projects;
using Xunit;

namespace QuameTix.Tests
{
    [Collection("Forms shown in a window")]
    public class SignalsTabTests
    {
        /// <summary>
        /// A mouse click on a cell's content (a check box's box), passed to the grid as Windows
        /// Forms passes it: down, up, click.
        /// </summary>
        internal static void Click(DataGridView grid, int column, int row)
        {
            Rectangle cell = grid.GetCellDisplayRectangle(column, row, false);
            Rectangle content = grid[column, row].ContentBounds;
            var args = new MouseEventArgs(MouseButtons.Left, 1, cell.X + content.X + content.Width / 2, cell.Y + content.Y + content.Height / 2, 0);
            foreach (string name in new[] { "OnMouseDown", "OnMouseUp", "OnMouseClick" })
                typeof(DataGridView).GetMethod(name, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(grid, new object[] { args });
            Application.DoEvents();
        }

        [Fact]
        public void MideaUnitTickedWithTheMouse_IsKeptAndBringsItsSignals()
        {
            IntesisProject project = ProjectJobs.FromTemplate("MD_AC_BAC BACNET-MD", PlatformGw.NONE);
            int generalSignals = AirConditioningFjHsLgMdMeTests.FillSignals(project).Rows.Count;
            using (ProjectJobs.ShowForms(project, out _, out Form externalForm))
            {
                var units = (DataGridView)ProjectJobs.Member(externalForm, "dgv_units");
                Click(units, 0, 1);
                // The user goes on to another cell, which ends the edit of the tick.
                Click(units, 3, 4);

                var external = (QuameTix.Protocols.MD.ExternalMD)ProjectJobs.Member(project, "mExternal");
                Assert.True(external.LinesList[0].UnitsList[1].Enabled);
                using (DataGridView grid = AirConditioningFjHsLgMdMeTests.FillSignals(project))
                    Assert.True(grid.Rows.Count > generalSignals);
            }
        }
    }
}
