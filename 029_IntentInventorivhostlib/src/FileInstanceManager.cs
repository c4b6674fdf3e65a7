using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Xml.Serialization;
using Autodesk.Intent;
using Autodesk.Intent.InventorUtils;

namespace Intent.Inventor.ivhostlib
{
	using Value = Autodesk.Intent.Value;
	/// <summary>
	/// The file instance manager: the signature that identifies a configured part by all its inputs,
	/// and the copy of a cached member file under a lock file, so that two sessions never write the
	/// same file at once.
	/// </summary>
	public static class FileInstanceManager
	{
		/// <summary>
		/// What the last GetSignature noticed without failing, or null.
		/// </summary>
		public static string LastWarning { get; private set; }

		/// <summary>
		/// How many model lengths (cm) one project length unit holds; the signature and the
		/// parameter comparisons convert lengths with it.
		/// </summary>
		public static void SetUnitsConversionFactor(double factor)
		{
			Globals.UserToModelLengthConversionFactor = factor;
		}

		/// <summary>
		/// The signature of a configured part: the hash (hex SHA-1) of the text that PartSignatureHash
		/// writes of its inputs. A factory file name that is not rooted is found in the project's
		/// folder; its date is part of the signature, and a factory file that is not there gives a
		/// warning.
		/// </summary>
		public static string GetSignature(string projectPath, string factoryFileName, object parameterValues, string material,
			object featureStates, object skeletonInputs, object customProperties, object featureInputs, object sheetMetalInputs,
			object signatureOptions)
		{
			LastWarning = null;
			string factoryPath = Path.Combine(projectPath ?? string.Empty, factoryFileName);
			DateTime factoryDate = DateTime.MinValue;
			if (File.Exists(factoryPath))
			{
				factoryDate = File.GetLastWriteTimeUtc(factoryPath);
			}
			else
			{
				LastWarning = "The factory file " + factoryPath + " was not found.";
			}

			string xml = PartSignatureHash.GetXml(InventorVersion.Major, Globals.UserToModelLengthConversionFactor, factoryFileName,
				factoryDate, material, new PartParametersCollection(parameterValues), new FeatureSuppressionStatesDictionary(featureStates),
				new SkeletonPartInputsDictionary(skeletonInputs),
				new CachedCustomPropertiesCollection(customProperties, CachedCustomPropertiesCollection.PartNumberInclusion.Include),
				Value.ValueFromObject(featureInputs), Value.ValueFromObject(sheetMetalInputs), Value.ValueFromObject(signatureOptions));

			using (SHA1 sha = SHA1.Create())
			{
				return BitConverter.ToString(sha.ComputeHash(Encoding.UTF8.GetBytes(xml))).Replace("-", string.Empty);
			}
		}

		/// <summary>
		/// The lock file of a member file, beside it.
		/// </summary>
		public static string LockFileName(string fileName)
		{
			return fileName + ".lock";
		}

		/// <summary>
		/// Copies a member file to its new name and returns that name. The copy holds a lock file with
		/// the machine, user and time; a lock file that is there already means that another session
		/// writes the file, and the copy fails with what the lock file says.
		/// </summary>
		public static string CopyComponent(string fileNameFrom, string fileNameTo)
		{
			string lockFile = LockFileName(fileNameTo);
			XmlSerializer serializer = new XmlSerializer(typeof(LockFileContents));
			if (File.Exists(lockFile))
			{
				using (FileStream existing = File.OpenRead(lockFile))
				{
					throw new FileInstanceManagerException(fileNameTo + " is locked:" + Environment.NewLine + serializer.Deserialize(existing));
				}
			}

			try
			{
				using (FileStream stream = File.Create(lockFile))
				{
					serializer.Serialize(stream, new LockFileContents());
				}
				File.Copy(fileNameFrom, fileNameTo, true);
			}
			finally
			{
				File.Delete(lockFile);
			}
			return fileNameTo;
		}
	}
}
