/*
 * Reads the command-line arguments for an optional "loc:" culture tag and an "allowReadOnly"
 * switch, then starts the Windows Forms message loop with a SetupForm that receives the switch.
 * The culture is set on the main thread before any form is created, so the form's resource lookup
 * and formatting follow it.
 */
namespace DalbeTo.ProtectionServer
{
    using System;
    using System.Threading;
    using System.Windows.Forms;
    using System.Globalization;
    using System.Resources;

    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            // Stays false unless some argument equals "allowReadOnly", ignoring letter case.
            bool allowReadOnly = false;
            if (args != null)
            {
                for (int i = 0; i < args.Length; ++i)
                {
                    if (args[i].Length > "loc:".Length && args[i].Trim().StartsWith("loc:"))
                    {
                        string cultureToSetUp = args[i].Trim().Substring("loc:".Length);
                        // Only a five-character tag with a dash at index 2, such as "ja-JP", is
                        // applied; other forms, and tags that name no known culture, are ignored silently.
                        if (cultureToSetUp != null && cultureToSetUp.Length == 5 && cultureToSetUp[2] == '-')
                        {
                            try
                            {
                                // The UI culture drives which localized resources load, while the
                                // culture set next drives number and date formatting.
                                Thread.CurrentThread.CurrentUICulture = new CultureInfo(cultureToSetUp);
                                Thread.CurrentThread.CurrentCulture = new CultureInfo(cultureToSetUp);
                            }
                            catch (CultureNotFoundException)
                            {
                            }
                        }
                    }
                    else if (args[i] != null && args[i].Equals("allowReadOnly", StringComparison.InvariantCultureIgnoreCase))
                    {
                        allowReadOnly = true;
                    }
                }
            }

            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            // Blocks until the form closes, after which Main returns.
            Application.Run(new SetupForm(allowReadOnly));
        }
    }
}
