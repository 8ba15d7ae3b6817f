using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using SC2MapEditor;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace SC2MapEditor.Tests
{
    /// <summary>
    /// Opens maps in an EditorForm and reaches its controls and menus as a user would.
    /// </summary>
    static class Editor
    {
        public static readonly string DataDir = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "..", "..", "..", "Data"));

        /// <summary>
        /// A copy of the sample map in a new temporary folder.
        /// </summary>
        public static string CopySample()
        {
            string Source = Path.Combine(DataDir, "Sample.SC2Map");
            string Target = Path.Combine(Path.GetTempPath(), "SC2MapEditorTest-" + Guid.NewGuid().ToString("N"));
            foreach (string File in Directory.GetFiles(Source, "*", SearchOption.AllDirectories))
            {
                string Copy = Target + File.Substring(Source.Length);
                Directory.CreateDirectory(Path.GetDirectoryName(Copy));
                System.IO.File.Copy(File, Copy);
            }
            return Target;
        }

        public static EditorForm Open(string MapPath, bool CompleteXML = false, string CustomDataPath = "")
        {
            SC2DataFactory.Init();
            Settings Settings = new Settings();
            Settings.Path = Path.Combine(DataDir, "Base.SC2Data");
            Settings.CreateCompleteXML = CompleteXML;
            Settings.CustomDataPath = CustomDataPath;
            EditorForm Form = new EditorForm(Settings);
            Form.Show();
            Form.OpenMap(MapPath);
            return Form;
        }

        /// <summary>
        /// File > Save, then the saved map opened again.
        /// </summary>
        public static EditorForm SaveAndReopen(EditorForm Form, string MapPath)
        {
            Form.Menu.MenuItems[0].MenuItems[1].PerformClick();
            Form.Dispose();
            return Open(MapPath);
        }

        public static T Get<T>(EditorForm Form, string Name) where T : Control
        {
            return (T)Form.Controls.Find(Name, true)[0];
        }

        /// <summary>
        /// The first node, depth first, whose text is one of the path's parts, each under the last.
        /// </summary>
        public static Sc2EditorTreeNode Node(EditorForm Form, params string[] Path)
        {
            TreeNodeCollection Nodes = Get<TreeView>(Form, "DataTree").Nodes;
            Sc2EditorTreeNode Found = null;
            foreach (string Text in Path)
            {
                Found = Find(Nodes, Text);
                Assert.True(Found != null, "no tree node " + Text);
                Nodes = Found.Nodes;
            }
            return Found;
        }

        private static Sc2EditorTreeNode Find(TreeNodeCollection Nodes, string Text)
        {
            foreach (Sc2EditorTreeNode Node in Nodes)
            {
                if (Node.Text == Text)
                    return Node;
                Sc2EditorTreeNode Found = Find(Node.Nodes, Text);
                if (Found != null)
                    return Found;
            }
            return null;
        }

        /// <summary>
        /// Clicks the menu item at the path of names below a context menu.
        /// </summary>
        public static void Click(Menu Menu, params string[] Path)
        {
            foreach (string Text in Path)
            {
                Menu Next = null;
                foreach (MenuItem Item in Menu.MenuItems)
                    if (Item.Text == Text)
                        Next = Item;
                Assert.True(Next != null, "no menu item " + Text);
                Menu = Next;
            }
            ((MenuItem)Menu).PerformClick();
        }

        /// <summary>
        /// Raises a control's event as its own input handling does, through the protected On method.
        /// </summary>
        public static void Raise(Control Control, string Method, EventArgs Args)
        {
            Control.GetType().GetMethod(Method, BindingFlags.Instance | BindingFlags.NonPublic, null, new[] { Args.GetType() }, null).Invoke(Control, new object[] { Args });
        }

        public static string ReadMapFile(string MapPath, string Name)
        {
            return File.ReadAllText(Path.Combine(MapPath, Name.Replace('\\', Path.DirectorySeparatorChar)));
        }
    }
}
