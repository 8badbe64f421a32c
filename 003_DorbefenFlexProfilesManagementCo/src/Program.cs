/*
 * Starts the Windows Forms console and lets it load dependency assemblies embedded as resources in
 * the executable. Main hooks AssemblyResolve before InitAndRun builds MainForm, so any assembly
 * the runtime cannot find is looked up among the manifest resources.
 */
using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;

namespace Dorbefen.FlexProfiles.ManagementConsole
{
	static class Program
	{
		/// <summary>
		/// The main entry point for the application.
		/// </summary>
		[STAThread]
		static void Main()
		{
			AppDomain.CurrentDomain.AssemblyResolve += new ResolveEventHandler(ResolveAssembly);
			InitAndRun();
		}

		static Assembly ResolveAssembly(object sender, ResolveEventArgs args)
		{
			// Get embedded resource library
			string resourceName = string.Empty;
			string assemblyName = new AssemblyName(args.Name).Name + ".dll";

			foreach (string currentResourceName in Assembly.GetExecutingAssembly().GetManifestResourceNames())
			{
				// A match must come after position 0, so "X.Lib.dll" matches "Lib.dll" but a
				// resource named exactly "Lib.dll" does not.
				if (currentResourceName.IndexOf(assemblyName, StringComparison.OrdinalIgnoreCase) > 0)
				{
					resourceName = currentResourceName;
					break;
				}
			}

			// With no matching resource, returning null leaves the load failure to the runtime.
			if (resourceName.Length == 0)
				return null;

			using (System.IO.Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(resourceName))
			{
				if (stream == null)
					return null;

				byte[] assemblyData = new byte[stream.Length];
				stream.Read(assemblyData, 0, assemblyData.Length);
				return Assembly.Load(assemblyData);
			}
		}

		static void InitAndRun()
		{
			Application.EnableVisualStyles();
			Application.SetCompatibleTextRenderingDefault(false);
			Application.Run(new MainForm());
		}
	}
}
