using System;
using System.IO;
using PrivaLia.Utility.Instrumentation;

namespace PrivaLia.Utility.Tracing
{
	/// <summary>
	/// Reads tracing configurations.
	/// </summary>
	public static class TraceFactory
	{
		/// <summary>
		/// The file a product's tracing configuration is read from: "PrivaLia.&lt;product&gt;.trace.xml"
		/// beside the program.
		/// </summary>
		private static string GetConfigurationFilePath(PrivaLiaProduct product)
		{
			return Path.Combine(AppDomain.CurrentDomain.BaseDirectory,
				InstrumentationUtil.FormatObjectName(product.ToString()) + ".trace.xml");
		}

		/// <summary>
		/// The product's tracing configuration (XML written by XmlSerializer), or null when the
		/// file does not exist, which leaves tracing off. A file that cannot be read is logged to
		/// System.Diagnostics.Trace and gives null.
		/// </summary>
		public static TraceConfiguration LoadFromFile(PrivaLiaProduct product)
		{
			string path = GetConfigurationFilePath(product);
			if (!File.Exists(path))
			{
				return null;
			}
			try
			{
				return (TraceConfiguration)XmlUtil.Deserialize(File.ReadAllText(path), typeof(TraceConfiguration));
			}
			catch (Exception ex)
			{
				System.Diagnostics.Trace.WriteLine(string.Format("Tracing configuration {0} could not be read: {1}", path, ex.Message));
				return null;
			}
		}
	}
}
