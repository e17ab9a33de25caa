using System;
using System.IO;
using System.Reflection;
using System.Xml;

namespace App.Formatting.Tokens
{
	/// <summary>
	/// Reads a licence, an XML document holding a Data element and the Signature over it, from a
	/// named file, an embedded resource of the calling assembly or a stream. A licence is accepted
	/// only if its signature verifies against the publisher's public key; this library holds no
	/// such key, so every licence is refused and the trial state stays as it is.
	/// </summary>
	internal class LicenseLoader
	{
		/// <summary>
		/// Looks for the name as a path, then for its file name beside the calling assembly, then
		/// for an embedded resource of the calling assembly with that file name. A name that matches
		/// none throws FileNotFoundException.
		/// </summary>
		internal void method_0(string licenseName, Assembly callingAssembly)
		{
			using (Stream stream = OpenLicense(licenseName, callingAssembly))
			{
				method_1(stream);
			}
		}

		/// <summary>
		/// Throws InvalidOperationException for text that is not XML, for a document without Data
		/// and Signature elements, and for every signature, since none can be verified.
		/// </summary>
		internal void method_1(Stream stream)
		{
			XmlDocument document = new XmlDocument();
			try
			{
				document.Load(stream);
			}
			catch (XmlException ex)
			{
				throw new InvalidOperationException("The license is not a valid XML document.", ex);
			}
			XmlElement root = document.DocumentElement;
			if (root["Data"] == null || root["Signature"] == null)
			{
				throw new InvalidOperationException("The license has no Data or Signature element.");
			}
			throw new InvalidOperationException("The license signature cannot be verified: no public key is available.");
		}

		private static Stream OpenLicense(string licenseName, Assembly callingAssembly)
		{
			if (File.Exists(licenseName))
			{
				return File.OpenRead(licenseName);
			}
			string fileName = Path.GetFileName(licenseName);
			string location = callingAssembly.Location;
			if (location.Length > 0)
			{
				string path = Path.Combine(Path.GetDirectoryName(location), fileName);
				if (File.Exists(path))
				{
					return File.OpenRead(path);
				}
			}
			foreach (string resourceName in callingAssembly.GetManifestResourceNames())
			{
				if (resourceName.Equals(fileName, StringComparison.OrdinalIgnoreCase) || resourceName.EndsWith("." + fileName, StringComparison.OrdinalIgnoreCase))
				{
					return callingAssembly.GetManifestResourceStream(resourceName);
				}
			}
			throw new FileNotFoundException("Cannot find license '" + licenseName + "'.", licenseName);
		}
	}
}
