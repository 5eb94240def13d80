/*
 * Renders a user control through reflection: it loads DalbeTo.Patterns.WorkWithPlus.dll from the
 * folder of the executing assembly, creates the type named after ucName with "Render" appended in
 * its UCRenders namespace, passing the control info, and calls its parameterless Render. Any
 * exception is logged to the event log, and the caller gets a placeholder div, so the result is
 * never empty.
 */
using System;
using Artech.Genexus.Common.Parts.WebForm;
using System.Reflection;
using System.Diagnostics;
using System.IO;

namespace DalbeTo.Extensions.UserControls
{
	internal class ReflectionHelper
	{
		internal static string RenderUCFromWorkWithPlus(string ucName, IUserControlInfo controlInfo)
		{
			string result = "";

			try
			{
                // CodeBase is a file URI; Substring(6) strips the six characters of scheme prefix
                // left after the path calls.
                var dllPath = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().CodeBase), "DalbeTo.Patterns.WorkWithPlus.dll").Substring(6);
                
                //Assuming WWP is located in the same folder of the extension
                Assembly assembly = Assembly.LoadFrom(dllPath);
                
                // An unknown ucName gives a null type, which throws at GetMethod and ends in the
                // catch.
                Type renderType = assembly.GetType(String.Format("DalbeTo.Patterns.WorkWithPlus.UCRenders.{0}Render", ucName));

                MethodInfo renderMethod = renderType.GetMethod("Render");

                object ucRender = Activator.CreateInstance(renderType, new object[] { controlInfo });

                object ucOut = renderMethod.Invoke(ucRender, new object[] { });

                if (ucOut != null)
                    result = (string)ucOut;
			}
			catch (Exception e)
			{
				try
				{
					EventLog.WriteEntry("WorkWithPlus", String.Format("An error occurred while rendering the DalbeTo user control '{0}': {1}", ucName, e.ToString()), EventLogEntryType.Error);
				}
				catch (Exception)
				{
					// The entry is lost, e.g. an unregistered source without administrator rights;
					// the placeholder below still shows the failure.
				}
				result = "";
			}

			// An empty string from the renderer counts as a failure and also produces the
			// placeholder.
			return String.IsNullOrEmpty(result) ? "<div><span>DalbeTo." + ucName + " - Error when rendering.</span></div>" : result;
		}
	}
}
