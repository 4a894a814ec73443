/*
 * Mirrors a Category tree in a WinForms TreeView, saves and restores checked categories as full
 * names in a text file, and marks unchecked categories as not downloadable. BuidTreeView tags each
 * category node with a CategoryCachedInfo, and BuildSubCategoryWithProduct tags product nodes with
 * the Product itself. Every later pass walks TreeViewCatalog.Nodes and tells the two kinds apart
 * by Tag type. m_AllowToCheckTreeItems stays false until CheckedCategoriesReadFromFile has run,
 * and while it is false UpdateCheckedNodes changes nothing.
 */
namespace CatalogLoaderWebAPIUI
{
    using CatalogLoader;
    using CatalogLoaderCommon;
    using System;
    using System.Collections.Generic;
    using System.Text;
    using System.Windows.Forms;

    public class UITreeBuilder
    {
        public string CheckedFile = "";
        public TreeView TreeViewCatalog;
        public Category RootCategory;

        /// <summary>
        /// Gate for UpdateCheckedNodes. It starts false and is held false while checks are
        /// restored, so each restored node keeps its own state instead of overwriting its children.
        /// Only the end of CheckedCategoriesReadFromFile sets it true.
        /// </summary>
        private bool m_AllowToCheckTreeItems;

        /// <summary>
        /// Rebuilds from scratch and selects the first root node added. RootCategory itself gets no
        /// node: each of its direct subcategories becomes a root. A null RootCategory leaves the
        /// view empty.
        /// </summary>
        public void BuidTreeView()
        {
            TreeViewCatalog.Nodes.Clear();
            TreeViewCatalog.SelectedNode = null;

            if (RootCategory != null)
            {
                foreach (var categ in RootCategory.SubCategories.Values)
                {
                    TreeNode node = TreeViewCatalog.Nodes.Add(categ.Name);
                    node.Tag = new CategoryCachedInfo { Category = categ, SubCategoriesWasLoaded = false };
                    node.ToolTipText = string.Format("ID: {0}", categ.ID);
                    if (TreeViewCatalog.SelectedNode == null)
                    {
                        TreeViewCatalog.SelectedNode = node;
                    }
                    BuildSubCategory(categ, node);
                }
            }
        }

        /// <summary>
        /// Depth-first: each child's whole subtree is added before its next sibling.
        /// </summary>
        public void BuildSubCategory(Category parentCt, System.Windows.Forms.TreeNode node)
        {
            foreach (var categ in parentCt.SubCategories.Values)
            {
                TreeNode subNode = node.Nodes.Add(categ.Name);
                subNode.Tag = new CategoryCachedInfo { Category = categ, SubCategoriesWasLoaded = false };
                subNode.ToolTipText = string.Format("ID: {0}", categ.ID);

                BuildSubCategory(categ, subNode);
            }
        }

        /// <summary>
        /// These leaves carry no CategoryCachedInfo, so the save, restore and download-flag passes
        /// skip them.
        /// </summary>
        public void BuildSubCategoryWithProduct(TreeNode treeNode, List<Product> products)
        {
            foreach (var item in products)
            {
                TreeNode productNode = treeNode.Nodes.Add(item.Name);
                productNode.Tag = item;
                productNode.ToolTipText = string.Format("ID: {0}", item.ID);
            }
        }

        /// <summary>
        /// Copies node's check state onto every descendant, product nodes included.
        /// </summary>
        public void UpdateCheckedNodes(TreeNode node)
        {
            if (m_AllowToCheckTreeItems)
            {
                foreach (System.Windows.Forms.TreeNode item in node.Nodes)
                {
                    item.Checked = node.Checked;
                    UpdateCheckedNodes(item);
                }
            }
        }

        /// <summary>
        /// Writes the full name of the Category of each checked category node, followed by "\n\r".
        /// Any exception is swallowed, so a failed save is not reported.
        /// </summary>
        public void CheckedCategoriesSaveToFile()
        {
            try
            {
                StringBuilder stb = new StringBuilder();
                List<TreeNode> all = new List<TreeNode>();
                GetAllNodes(all, true);
                foreach (System.Windows.Forms.TreeNode tn in all)
                {
                    if (tn.Checked)
                    {
                        Category cat = (tn.Tag as CategoryCachedInfo)?.Category;
                        if (cat != null)
                        {
                            // Example: checked categories A and B give "A\n\rB\n\r". ReadAllLines
                            // reads this back as A, an empty line, B and another empty line, and
                            // the blank entries do not get in the way of the lookup.
                            stb.AppendFormat("{0}\n\r", cat.GetFullName());
                        }
                    }
                }
                Util.WriteToFile(CheckedFile, stb.ToString());
            }
            catch
            {
            }
        }

        /// <summary>
        /// While m_AllowToCheckTreeItems is false, only the root nodes change.
        /// </summary>
        public void SetChecking(bool isChecked)
        {
            foreach (System.Windows.Forms.TreeNode tn in TreeViewCatalog.Nodes)
            {
                tn.Checked = isChecked;
                UpdateCheckedNodes(tn);
            }
        }

        /// <summary>
        /// Only ever sets Checked to true, so nodes checked before the call stay checked. Each full
        /// name must match a line exactly, case included. A missing file or an exception leaves the
        /// remaining nodes unchanged, and the gate is reopened either way.
        /// </summary>
        public void CheckedCategoriesReadFromFile()
        {
            m_AllowToCheckTreeItems = false;
            try
            {
                if (System.IO.File.Exists(CheckedFile))
                {
                    string[] lines = System.IO.File.ReadAllLines(CheckedFile);
                    List<string> all = new List<string>(lines);

                    List<TreeNode> alln = new List<TreeNode>();
                    GetAllNodes(alln, false);
                    foreach (System.Windows.Forms.TreeNode tn in alln)
                    {
                        Category cat = (tn.Tag as CategoryCachedInfo)?.Category;
                        if (cat != null)
                        {
                            if (all.Contains(cat.GetFullName()))
                            {
                                tn.Checked = true;
                            }
                        }
                    }
                }
            }
            catch
            {
            }
            m_AllowToCheckTreeItems = true;
        }

        /// <summary>
        /// Collects nodes in pre-order, parent before its children. With onlyChecked an unchecked
        /// node is skipped, but its descendants are still visited.
        /// </summary>
        private void GetAllNodes(List<TreeNode> r, bool onlyChecked)
        {
            foreach (System.Windows.Forms.TreeNode tn in TreeViewCatalog.Nodes)
            {
                GetAllNodes(r, tn, onlyChecked);
            }
        }

        private List<TreeNode> GetAllNodes(List<TreeNode> r, TreeNode td, bool onlyChecked)
        {
            GetNodes(r, td, onlyChecked);
            foreach (System.Windows.Forms.TreeNode tn in td.Nodes)
            {
                GetAllNodes(r, tn, onlyChecked);
            }
            return r;
        }

        private void GetNodes(List<TreeNode> r, TreeNode n, bool onlyChecked)
        {
            if (onlyChecked)
            {
                if (n.Checked) r.Add(n);
            }
            else
            {
                r.Add(n);
            }
        }

        /// <summary>
        /// Marks the Category of every unchecked node, at any depth, as not downloadable. Checked
        /// nodes are left alone, so a flag cleared earlier is never set back here. Product nodes
        /// (Tag is a Product) are skipped.
        /// </summary>
        public void ProcessUserCheckings()
        {
            // The root loop repeats the check because ProcessUserCheckingsSubnodes examines only
            // the children of the node it is given.
            foreach (System.Windows.Forms.TreeNode node in TreeViewCatalog.Nodes)
            {
                if (!node.Checked && node.Tag is CategoryCachedInfo)
                {
                    Category cat = ((CategoryCachedInfo)node.Tag).Category;
                    cat.IsDownloadable = false;
                }
                ProcessUserCheckingsSubnodes(node);
            }
        }

        private void ProcessUserCheckingsSubnodes(System.Windows.Forms.TreeNode parentNode)
        {
            foreach (System.Windows.Forms.TreeNode node in parentNode.Nodes)
            {
                if (!node.Checked && node.Tag is CategoryCachedInfo)
                {
                    Category cat = ((CategoryCachedInfo)node.Tag).Category;
                    cat.IsDownloadable = false;
                }
                ProcessUserCheckingsSubnodes(node);
            }
        }
    }
}
