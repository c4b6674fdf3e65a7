/*
 * Loads an XML file, finds the first node matching a rooted XPath, sets its inner text and saves
 * the file in place. Main parses the arguments and calls PrintUsage, which ends the process, on
 * missing or malformed input. The -s switch fixes the element to /Intent/Stamp1, takes the value
 * from FormScan's CodeString and turns on creation. If no node matches and creation is on,
 * createXPath builds the path one segment at a time, reusing nodes that exist and adding the
 * elements or attributes that are missing.
 */
using System;
using System.Xml;
using System.IO;
using System.Diagnostics;
using Autodesk.Intent.Kernel;


namespace Autodesk.Intent.XmlUpdater
{
	class Program
	{
		static void Main(string[] args)
		{
			string fileName = string.Empty;
			string xmlElement = string.Empty;
			string xmlValue = string.Empty;
			bool shouldCreate = false;

			if(args.Length < 3)
				PrintUsage();

			// process the command line args...
			for (int i = 0; i < args.Length; i++)
			{
				// Flags that take a value pre-increment i, so the value is consumed and not read
				// again as a flag. A repeated flag overwrites the earlier one, and unknown
				// arguments are ignored.
				if(args[i] == "-f")
					AssignParameter(++i, args, out fileName);
				else if (args[i] == "-xmlElem")
				{
					AssignParameter(++i, args, out xmlElement);
					if (!xmlElement.StartsWith("/"))
						PrintUsage();
				}
				else if (args[i] == "-xmlValue")
					AssignParameter(++i, args, out xmlValue);
				else if (args[i] == "-c")
					shouldCreate = true;
				else if (args[i] == "-s")
				{
					// This overrides any -xmlElem or -xmlValue given before -s. Ones given after
					// it override it in turn.
					xmlElement = "/Intent/Stamp1";
					FormScan fscan = new FormScan(IsADNLicense, DateTime.Now, Environment.MachineName);
					xmlValue = fscan.CodeString;
					shouldCreate = true;
				}

			}

			if (String.IsNullOrEmpty(fileName) || String.IsNullOrEmpty(xmlElement) || String.IsNullOrEmpty(xmlValue))
				PrintUsage();
			
			XmlDocument doc = new XmlDocument();

			try
			{

				doc.Load(fileName);
				// Only the first matching node is used.
				XmlNode node = doc.SelectSingleNode(xmlElement);
				if (node == null)
				{
					if (shouldCreate)
						node = createXPath(doc, xmlElement);
					else
					{
						Console.WriteLine(String.Format("Could not find given XML Element {0}", xmlElement));
						// Exit ends the process here, so node is never null when InnerText is set
						// below.
						Environment.Exit((int)Errors.ELEMENT_NOT_FOUND);
					}
				}

				// For an attribute node, setting InnerText sets the attribute's value.
				node.InnerText = xmlValue;
				doc.Save(fileName);
			}
			catch (Exception e)
			{
				Console.WriteLine(e.Message);
				// Any failure here, including load, XPath syntax, createXPath or save errors,
				// exits with the FILE_NOT_FOUND code.
				Environment.Exit((int)Errors.FILE_NOT_FOUND);
			}
			Environment.Exit((int)Errors.Success);
		}

		private static bool IsADNLicense
		{
			get
			{
				return (Autodesk.Intent.Kernel.dflm.isRestricted());
			}
		}

		/// <summary>
		/// param is always assigned before the method ends. A flag given as the last argument has
		/// no value and ends the process through PrintUsage.
		/// </summary>
		private static void AssignParameter(int index, string[] args, out string param)
		{
			param = String.Empty;
			if (index < args.Length)
				param = args[index];
			else
				PrintUsage();
		}

		private static void PrintUsage()
		{
			Console.WriteLine("Usage: ");
			Console.WriteLine(String.Format("    {0} -f [xmlFileName] -xmlElem [xPath] -xmlValue [newValue] -c", Path.GetFileName(Process.GetCurrentProcess().MainModule.FileName)));
			Console.WriteLine("Where: ");
			Console.WriteLine("Required Parameters:");
			Console.WriteLine("    -f        The path name of the xml file to load.");
			Console.WriteLine("    -xmlElem  The XPath representation of the node to find. This must map ");
			Console.WriteLine("              to a single node or only the first node found will be changed.");
			Console.WriteLine("              This parameter must start with a '/'.");
			Console.WriteLine("    -xmlValue The value to give the XML Element specfied by -xmlElem parameter.");
			Console.WriteLine();
			Console.WriteLine("Optional Parameters:");
			Console.WriteLine("    -c        Create the XML element specified by -xmlElem if it doesn't exist.");
			Console.WriteLine();
			Environment.Exit((int)Errors.INVALID_ARGS);
		}

		/// <summary>
		/// The leading '/' is removed so Split gives no empty first segment. For example,
		/// "/Intent/Stamp1" gives "Intent" and then "Stamp1": an existing Intent is reused, and
		/// Stamp1 is created under it if it is missing.
		/// </summary>
		private static XmlNode createXPath(XmlDocument doc, String xpath)
		{
			XmlNode parent = doc;
			String sXpath = xpath.Substring(1);

			foreach (String subPath in sXpath.Split('/'))
			{
				XmlNodeList nodes = parent.SelectNodes(subPath);
				// The path must resolve to a single node, so an ambiguous segment is an error.
				if (nodes.Count > 1)
					throw new Exception("Xpath '" + xpath + "' was found multiple times!");
				else if (nodes.Count == 1)
				{
					parent = nodes[0];
				}
				else
				{
					// The node returned is then the element above text(), and its InnerText will
					// be set.
					if (subPath.EndsWith("text()"))
					{
						// there is nothing more to do...
						break;
					}
					else if (subPath.StartsWith("@"))
					{
						XmlAttribute xmlAttrib = doc.CreateAttribute(subPath.Substring(1));
						parent.Attributes.Append(xmlAttrib);
						parent = xmlAttrib;
					}
					else
					{
						String name = null;
						String expr = null;

						if (subPath.Contains("["))
						{
							// For "b[@k='v']" this gives name "b" and expr "@k='v']". Only a
							// single predicate testing one attribute for equality with a
							// single-quoted value is supported.
							subPath.SplitOnce("[", out name, out expr);
							if (!expr.EndsWith("]"))
								throw new Exception("Unsupported XPath (missing ]): " + subPath);
							expr = expr.Substring(0, expr.Length - 1);
						}
						else
						{
							name = subPath;
						}

						XmlElement xmlElt = doc.CreateElement(name);
						parent.AppendChild(xmlElt);
						parent = xmlElt;

						if (expr != null)
						{
							if (!expr.StartsWith("@"))
								throw new Exception("Unsupported XPath attrib (missing @): " + subPath);

							String attrName = String.Empty;
							String attrValue = String.Empty;
							expr.Substring(1).SplitOnce("='", out attrName, out attrValue);

							// attrValue is null when expr contains no "='".
							if (String.IsNullOrEmpty(attrValue) || !attrValue.EndsWith("'"))
								throw new Exception("Unsupported XPath attrib: " + subPath);

							attrValue =attrValue.Substring(0, attrValue.Length-1);

							XmlAttribute xmlAttrib = doc.CreateAttribute(attrName);
							xmlAttrib.Value = attrValue;
							parent.Attributes.Append(xmlAttrib);
						}
					}
				}

			}

			return parent;
		}
	}

	internal static class StringUtils
	{
		/// <summary>
		/// Splits at the first occurrence of separator. If separator is not found, part2 is null. A
		/// null or empty value gives an empty part1 and a null part2.
		/// </summary>
		public static void SplitOnce(this String value, String separator, out String part1, out String part2)
		{
			if (!String.IsNullOrEmpty(value))
			{
				int idx = value.IndexOf(separator);
				if (idx >= 0)
				{
					part1 = value.Substring(0, idx);
					part2 = value.Substring(idx + separator.Length);
				}
				else
				{
					part1 = value;
					part2 = null;
				}
			}
			else
			{
				part1 = String.Empty;
				part2 = null;
			}
		}
	}
}
