using System;
using System.Windows.Forms;

namespace QuadeRio
{
    public static class Program
    {
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(CreateMainForm());
        }

        /// <summary>
        /// The main window as the program starts it. The program has no licence, so it runs in
        /// trial mode.
        /// </summary>
        public static frmMainControl CreateMainForm()
        {
            frmMainControl form = new frmMainControl();
            form.strApplicationTitle = "MBOX Converter";
            form.strMessageBoxCaption = "MBOX Converter";
            form.blDemo = true;
            return form;
        }
    }
}
