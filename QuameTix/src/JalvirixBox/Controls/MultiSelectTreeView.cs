using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace QuameTix
{
    /// <summary>
    /// Tree view where Ctrl+click adds nodes to the selection and Shift+click adds the siblings
    /// between the last clicked node and this one. SelectedNodes holds the whole selection;
    /// SelectedNode stays the node clicked last. Selections made by code leave SelectedNodes to
    /// the caller.
    /// </summary>
    public class MultiSelectTreeView : TreeView
    {
        private List<TreeNode> selectedNodes = new List<TreeNode>();
        private TreeNode anchorNode;
        private bool userSelecting;
        private TreeViewDrawMode drawMode = TreeViewDrawMode.Normal;

        public List<TreeNode> SelectedNodes
        {
            get { return selectedNodes; }
            set
            {
                selectedNodes = value ?? new List<TreeNode>();
                Invalidate();
            }
        }

        /// <summary>
        /// Kept for the forms that ask for owner drawing; their DrawNode handlers only hand each
        /// node back to the default drawing. The tree itself always draws normally, because some
        /// platforms leave out check boxes and expand glyphs in OwnerDrawAll.
        /// </summary>
        public new TreeViewDrawMode DrawMode
        {
            get { return drawMode; }
            set { drawMode = value; }
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            userSelecting = true;
            try
            {
                base.OnMouseDown(e);
            }
            finally
            {
                userSelecting = false;
            }
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            userSelecting = true;
            try
            {
                base.OnKeyDown(e);
            }
            finally
            {
                userSelecting = false;
            }
        }

        protected override void OnAfterSelect(TreeViewEventArgs e)
        {
            if (e.Node != null && (userSelecting || e.Action != TreeViewAction.Unknown))
            {
                UpdateSelection(e.Node);
            }
            base.OnAfterSelect(e);
        }

        private void UpdateSelection(TreeNode node)
        {
            Keys modifiers = ModifierKeys;
            if ((modifiers & Keys.Shift) == Keys.Shift && anchorNode != null && anchorNode.Parent == node.Parent)
            {
                TreeNodeCollection siblings = node.Parent == null ? Nodes : node.Parent.Nodes;
                int from = System.Math.Min(anchorNode.Index, node.Index);
                int to = System.Math.Max(anchorNode.Index, node.Index);
                for (int i = from; i <= to; i++)
                {
                    if (!selectedNodes.Contains(siblings[i]))
                    {
                        selectedNodes.Add(siblings[i]);
                    }
                }
            }
            else if ((modifiers & Keys.Control) == Keys.Control)
            {
                if (!selectedNodes.Contains(node))
                {
                    selectedNodes.Add(node);
                }
                anchorNode = node;
            }
            else
            {
                selectedNodes.Clear();
                selectedNodes.Add(node);
                anchorNode = node;
            }
            Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            // The tree paints SelectedNode itself; the other selected nodes are painted here.
            foreach (TreeNode node in selectedNodes)
            {
                if (node == SelectedNode || node.TreeView != this || !node.IsVisible)
                {
                    continue;
                }
                Rectangle bounds = node.Bounds;
                e.Graphics.FillRectangle(SystemBrushes.Highlight, bounds);
                TextRenderer.DrawText(e.Graphics, node.Text, node.NodeFont ?? Font, bounds, SystemColors.HighlightText,
                    TextFormatFlags.Left | TextFormatFlags.VerticalCenter | TextFormatFlags.NoPrefix);
            }
        }
    }
}
