using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace QuameTix
{
    /// <summary>
    /// Tree view with three-state check boxes. Checking or unchecking a node gives all its
    /// descendants the same state; a parent then shows Checked when all its children are
    /// checked, Unchecked when none are, and Indeterminate otherwise. TreeNode.Checked is true
    /// only for Checked nodes.
    /// AfterCheck is raised first for the node that changed and then for each descendant, so a
    /// form can count the cascade; the parents' recalculated states raise no event.
    /// </summary>
    public class TriStateTreeView : MultiSelectTreeView
    {
        public enum CheckState
        {
            Unchecked,
            Checked,
            Indeterminate
        }

        private readonly HashSet<TreeNode> indeterminateNodes = new HashSet<TreeNode>();
        private bool settingState;
        private bool spaceBarPressed;

        public TriStateTreeView()
        {
            CheckBoxes = true;
        }

        /// <summary>
        /// True while the space bar is held down, so an AfterCheck handler can tell a keyboard
        /// toggle from a mouse click.
        /// </summary>
        public bool SpaceBarPressed
        {
            get { return spaceBarPressed; }
        }

        public CheckState GetChecked(TreeNode node)
        {
            if (indeterminateNodes.Contains(node))
            {
                return CheckState.Indeterminate;
            }
            return node.Checked ? CheckState.Checked : CheckState.Unchecked;
        }

        /// <summary>
        /// Sets the node, cascades the state to its descendants and recalculates its parents.
        /// Indeterminate is stored on the node alone.
        /// </summary>
        public void SetChecked(TreeNode node, CheckState state)
        {
            SetStateQuietly(node, state);
            RaiseAfterCheck(node);
            if (state != CheckState.Indeterminate)
            {
                CascadeToChildren(node, state);
            }
            UpdateParents(node);
            Invalidate();
        }

        protected override void OnBeforeCheck(TreeViewCancelEventArgs e)
        {
            if (settingState)
            {
                return;
            }
            base.OnBeforeCheck(e);
        }

        protected override void OnAfterCheck(TreeViewEventArgs e)
        {
            if (settingState)
            {
                return;
            }
            // A click or a plain TreeNode.Checked change: the node leaves the Indeterminate
            // state and the change spreads like SetChecked.
            indeterminateNodes.Remove(e.Node);
            base.OnAfterCheck(e);
            CascadeToChildren(e.Node, e.Node.Checked ? CheckState.Checked : CheckState.Unchecked);
            UpdateParents(e.Node);
            Invalidate();
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Space)
            {
                spaceBarPressed = true;
            }
            base.OnKeyDown(e);
        }

        protected override void OnKeyUp(KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Space)
            {
                spaceBarPressed = false;
            }
            base.OnKeyUp(e);
        }

        protected override void OnLostFocus(System.EventArgs e)
        {
            spaceBarPressed = false;
            base.OnLostFocus(e);
        }

        private void CascadeToChildren(TreeNode node, CheckState state)
        {
            foreach (TreeNode child in node.Nodes)
            {
                SetStateQuietly(child, state);
                RaiseAfterCheck(child);
                CascadeToChildren(child, state);
            }
        }

        private void UpdateParents(TreeNode node)
        {
            TreeNode parent = node.Parent;
            while (parent != null)
            {
                int checkedCount = 0;
                bool anyMarked = false;
                foreach (TreeNode child in parent.Nodes)
                {
                    CheckState childState = GetChecked(child);
                    if (childState == CheckState.Checked)
                    {
                        checkedCount++;
                    }
                    if (childState != CheckState.Unchecked)
                    {
                        anyMarked = true;
                    }
                }

                CheckState parentState;
                if (checkedCount == parent.Nodes.Count)
                {
                    parentState = CheckState.Checked;
                }
                else if (anyMarked)
                {
                    parentState = CheckState.Indeterminate;
                }
                else
                {
                    parentState = CheckState.Unchecked;
                }
                SetStateQuietly(parent, parentState);
                parent = parent.Parent;
            }
        }

        /// <summary>
        /// Changes the node without raising BeforeCheck or AfterCheck.
        /// </summary>
        private void SetStateQuietly(TreeNode node, CheckState state)
        {
            if (state == CheckState.Indeterminate)
            {
                indeterminateNodes.Add(node);
            }
            else
            {
                indeterminateNodes.Remove(node);
            }

            bool isChecked = state == CheckState.Checked;
            if (node.Checked != isChecked)
            {
                settingState = true;
                try
                {
                    node.Checked = isChecked;
                }
                finally
                {
                    settingState = false;
                }
            }
        }

        private void RaiseAfterCheck(TreeNode node)
        {
            // Nodes still being built outside the tree raise nothing.
            if (node.TreeView == this)
            {
                base.OnAfterCheck(new TreeViewEventArgs(node, TreeViewAction.Unknown));
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            // The tree draws two-state boxes; Indeterminate nodes get a filled square inside theirs.
            int imageWidth = ImageList != null ? ImageList.ImageSize.Width + 3 : 0;
            foreach (TreeNode node in indeterminateNodes)
            {
                if (node.TreeView != this || !node.IsVisible)
                {
                    continue;
                }
                Rectangle bounds = node.Bounds;
                int boxLeft = bounds.Left + 5 - Indent - imageWidth;
                int boxTop = bounds.Top + bounds.Height / 2 - 4;
                e.Graphics.FillRectangle(SystemBrushes.ControlDarkDark, boxLeft + 3, boxTop + 3, 6, 6);
            }
        }
    }
}
