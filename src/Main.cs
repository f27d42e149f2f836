/*
 * Starts the Windows Forms updater by running the NetUpdate form on an STA thread, and declares
 * delegate types taking a string, an int or nothing.
 */
using System.IO.Compression;
using System.Windows.Forms;
using System.Net.Mail;
using System.ServiceProcess;


namespace NetBackOfficeUpdate
{
    delegate void refreshlstbox(string str);
    delegate void setProgressbar(int progress);
    delegate  void setenabled();

    static class Program
    {
        [System.STAThread]
        static void Main()
        {
            Application.Run(new NetUpdate());
        }
    }

}
