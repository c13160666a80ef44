/*
 * Starts the LDC desktop application while allowing only one running copy. A named mutex built
 * from the entry assembly's metadata is acquired first. Windows Forms and shared utility settings
 * are then configured, and StartupContext runs the message loop. The mutex is released once that
 * loop ends.
 */
using System;
using System.Windows.Forms;
using System.Threading;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Security.Permissions;
using DALRINOR.Common.Utils;
using DALRINOR.Common.PCL;

namespace VELVATEC.Roadsoft.LDC
{
    static class Program
    {
        /// <summary>
        /// Static, so the reference to the mutex lives for the whole run of Main.
        /// </summary>
        static Mutex _SingleInstanceMutex;

        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        [SecurityPermission(SecurityAction.Demand, Flags = SecurityPermissionFlag.ControlAppDomain)]
        static void Main(string[] args)
        {
            var assembly = Assembly.GetEntryAssembly();
            var customAttributes = assembly.GetCustomAttributes(typeof(AssemblyTitleAttribute), false);
            // Indexing [0] throws if the entry assembly lacks this attribute; the description and
            // Guid lookups below have the same precondition.
            var assemblyTitleAttribute = (AssemblyTitleAttribute)customAttributes[0];
            var customAttributes2 = assembly.GetCustomAttributes(typeof(AssemblyDescriptionAttribute), false);
            var assemblyDescriptionAttribute = (AssemblyDescriptionAttribute)customAttributes2[0];
            var customAttributes3 = assembly.GetCustomAttributes(typeof(GuidAttribute), false);
            var guidAttribute = (GuidAttribute)customAttributes3[0];
            // Title, description and GUID are joined, so assemblies with different metadata get
            // different mutex names.
            string mutexName = assemblyTitleAttribute.Title + assemblyDescriptionAttribute.Description + guidAttribute.Value.ToString();
            _SingleInstanceMutex = new Mutex(false, mutexName);

            // Waiting up to five seconds lets a closing instance release the mutex before this one
            // gives up.
            if (!_SingleInstanceMutex.WaitOne(TimeSpan.FromSeconds(5), false))
            {
                MessageBox.Show("Only a single instance of LDC may be running at a given time.", "LDC Already Running", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return;
            }

            try {
                Application.EnableVisualStyles();
                Application.SetCompatibleTextRenderingDefault(false);

                // Registered before the message loop starts, so code run from StartupContext
                // already sees it.
                PortableUtils.SetCreator(CommonUtils.Instance);

                CommonUtils.ExceptionApplicationName = "LDC";
                CommonUtils.ExceptionApplicationVersion = LDCUtils.ReleaseVersion.ToString();

                // Blocks until the StartupContext's application context exits.
                System.Windows.Forms.Application.Run(new StartupContext(args));

                // Collection and finalizers run while this instance still holds the mutex.
                System.GC.Collect();
                System.GC.WaitForPendingFinalizers();
            }
            finally {
                // Reached only after a successful WaitOne, and runs even if startup throws.
                _SingleInstanceMutex.ReleaseMutex();
            }

        }
    }
}
