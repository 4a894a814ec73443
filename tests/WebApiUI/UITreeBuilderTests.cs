/*
 * Builds UITreeBuilder trees from the sample catalog in a check-box TreeView. The tests check how
 * node checks cascade, how they are saved to and read from a file, and how they turn into
 * downloadable categories. Build wires up the view, root category and check file and calls
 * BuidTreeView, which leaves one top node for Электроника with a node for each subcategory.
 */
using System.IO;
using System.Linq;
using System.Windows.Forms;
using CatalogLoaderCommon;
using CatalogLoaderWebAPIUI;
using Xunit;

namespace Tests.WebApiUI
{
    public class UITreeBuilderTests
    {
        private static UITreeBuilder Build(Category root, string checkedFile)
        {
            var builder = new UITreeBuilder { TreeViewCatalog = new TreeView { CheckBoxes = true }, RootCategory = root, CheckedFile = checkedFile };
            builder.BuidTreeView();
            return builder;
        }

        [Fact]
        public void TreeHoldsCategoriesAndCascadesChecksOnceRestored()
        {
            // Appending .none to a fresh temp file name gives a path with no file behind it, so
            // reading checks finds none.
            var builder = Build(ServiceFixture.SampleCatalog(), Path.GetTempFileName() + ".none");
            var top = builder.TreeViewCatalog.Nodes.Cast<TreeNode>().Single();
            Assert.Equal(new[] { "Телефоны", "Пустая" }, top.Nodes.Cast<TreeNode>().Select(n => n.Text));
            Assert.Equal("2", ((CategoryCachedInfo)top.Nodes[0].Tag).Category.ID);

            top.Checked = true;
            builder.UpdateCheckedNodes(top);
            // Before CheckedCategoriesReadFromFile has run, UpdateCheckedNodes doesn't pass the
            // check down to the children.
            Assert.False(top.Nodes[0].Checked);

            builder.CheckedCategoriesReadFromFile();
            builder.UpdateCheckedNodes(top);
            Assert.True(top.Nodes.Cast<TreeNode>().All(n => n.Checked));
        }

        [Fact]
        public void CheckedCategoriesAreSavedAndRestored()
        {
            string file = Path.GetTempFileName();
            var builder = Build(ServiceFixture.SampleCatalog(), file);
            builder.TreeViewCatalog.Nodes[0].Nodes[1].Checked = true;
            builder.CheckedCategoriesSaveToFile();

            // A second builder over a new tree reads the file and gets back only the Пустая check;
            // the check spreads neither up nor down.
            var restored = Build(ServiceFixture.SampleCatalog(), file);
            restored.CheckedCategoriesReadFromFile();
            var top = restored.TreeViewCatalog.Nodes[0];
            Assert.Equal(new[] { false, false, true }, new[] { top, top.Nodes[0], top.Nodes[1] }.Select(n => n.Checked));
        }

        [Fact]
        public void ProcessUserCheckingsMarksUncheckedCategories()
        {
            var root = ServiceFixture.SampleCatalog();
            var builder = Build(root, "");
            builder.TreeViewCatalog.Nodes[0].Nodes[0].Checked = true;
            // GetCategoryList(false) lists Электроника, Телефоны, Пустая, so index 1 is Телефоны;
            // its products are added under the unchecked Пустая node.
            builder.BuildSubCategoryWithProduct(builder.TreeViewCatalog.Nodes[0].Nodes[1], root.GetCategoryList(false)[1].Products);
            builder.ProcessUserCheckings();
            // Only the checked Телефоны becomes downloadable.
            Assert.Equal(new[] { false, true, false }, root.GetCategoryList(false).Select(c => c.IsDownloadable));
        }
    }
}
