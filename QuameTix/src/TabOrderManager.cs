using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace QuameTix
{
    /// <summary>
    /// Gives the controls of a form or panel tab indexes in reading order: by rows from top to
    /// bottom, and from left to right within a row, then does the same inside each child.
    /// </summary>
    public class TabOrderManager
    {
        private readonly Control _container;

        public TabOrderManager(Control container)
        {
            _container = container;
        }

        public void SetTabOrder()
        {
            SetTabOrder(_container);
        }

        private static void SetTabOrder(Control container)
        {
            List<Control> controls = container.Controls.Cast<Control>()
                .OrderBy(c => c.Top)
                .ThenBy(c => c.Left)
                .ToList();

            for (int i = 0; i < controls.Count; i++)
            {
                controls[i].TabIndex = i;
                if (controls[i].HasChildren)
                    SetTabOrder(controls[i]);
            }
        }
    }
}
