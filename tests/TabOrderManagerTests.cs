using System.Windows.Forms;
using Xunit;

namespace QuameTix.Tests
{
    public class TabOrderManagerTests
    {
        [Fact]
        public void SetTabOrder_NumbersControlsInReadingOrderInsideEachContainer()
        {
            using (var form = new Form())
            {
                var right = new Button { Left = 200, Top = 10 };
                var left = new Button { Left = 10, Top = 10 };
                var panel = new Panel { Left = 10, Top = 100 };
                var lower = new TextBox { Left = 5, Top = 40 };
                var upper = new TextBox { Left = 50, Top = 5 };
                panel.Controls.Add(lower);
                panel.Controls.Add(upper);
                form.Controls.Add(panel);
                form.Controls.Add(right);
                form.Controls.Add(left);

                new TabOrderManager(form).SetTabOrder();

                Assert.Equal(new[] { 0, 1, 2 }, new[] { left.TabIndex, right.TabIndex, panel.TabIndex });
                Assert.Equal(new[] { 0, 1 }, new[] { upper.TabIndex, lower.TabIndex });
            }
        }
    }
}
