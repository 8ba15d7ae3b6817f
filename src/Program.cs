using System;
using System.Windows.Forms;

namespace SC2MapEditor
{
    static class Program
    {
        /// <summary>
        /// Starts the editor, on the map folder named on the command line when there is one.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            SC2DataFactory.Init();
            EditorForm Form = new EditorForm(Settings.Load("Settings.xml"));
            if (args.Length > 0)
                Form.OpenMap(args[0]);
            Application.Run(Form);
        }
    }
}
