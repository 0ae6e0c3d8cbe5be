// Stand-in for the host's assemblies: the Codice.* types that the extension uses, with only
// the members that it calls. The real ones come with the version-control client.
using System;
using System.IO;
using System.Net;
using System.Security.Cryptography.X509Certificates;
using System.Xml;
using System.Xml.Serialization;

using Codice.Client.Common.Configuration;
using Codice.Client.Extension;

namespace Codice.Client.Common
{
    public class PlasticTask
    {
        public string Id;
        public string Owner;
        public string Status;
        public string Title;
        public string Description;
        public string RepName;
    }

    public class PlasticTaskConfiguration
    {
        public string PlasticPrefix;
        public long TaskId;
        public string ReposiotyName;
    }

    public abstract class BasePlasticExtension
    {
        protected BaseExtensionConfiguration mBaseConfig;

        public abstract string GetName();
        public abstract PlasticTask[] LoadTask(string[] id, string repName);
        public abstract void OpenTask(string id, string repName);
        public abstract string GetBranchPrefix(string repName);
        public abstract PlasticTaskConfiguration[] GetTaskConfiguration(string task);
    }

    public class ExtensionServices
    {
        /// <summary>
        /// Reads fileName, in the current folder, as the given type. isMultipleConfiguration
        /// tells whether the file's root element is that type's; when it is not, or the file
        /// is missing, a new instance of the type is returned.
        /// </summary>
        public static object LoadConfig(string fileName, Type type, out bool isMultipleConfiguration)
        {
            isMultipleConfiguration = false;
            if (File.Exists(fileName))
            {
                XmlSerializer serializer = new XmlSerializer(type);
                using (XmlReader reader = XmlReader.Create(fileName))
                {
                    isMultipleConfiguration = serializer.CanDeserialize(reader);
                    if (isMultipleConfiguration)
                        return serializer.Deserialize(reader);
                }
            }
            return Activator.CreateInstance(type);
        }

        public static object LoadConfig(string fileName, Type type)
        {
            bool isType;
            return LoadConfig(fileName, type, out isType);
        }
    }

    public class CmExtensionException : Exception
    {
        public CmExtensionException(string key, params object[] args)
            : base(key + ": " + string.Join(", ", args))
        {
        }
    }
}

namespace Codice.Client.Common.Connection
{
    /// <summary>
    /// Accepts the server's certificate.
    /// </summary>
    public class ExtensionCertificatePolicy : ICertificatePolicy
    {
        public bool CheckValidationResult(
            ServicePoint srvPoint, X509Certificate certificate, WebRequest request, int certificateProblem)
        {
            return true;
        }
    }

    public interface ITestConnection
    {
        void TestConnection(BaseExtensionConfiguration config);
    }
}

namespace Codice.Client.Common.Configuration
{
    public enum ExtensionWorkingMode
    {
        TaskOnBranch,
        TaskOnChangeset,
        Multiple
    }
}

namespace Codice.Client.Extension
{
    public class BaseExtensionConfiguration
    {
        public string BranchPrefix = string.Empty;
        public ExtensionWorkingMode WorkingMode = ExtensionWorkingMode.TaskOnBranch;

        [XmlIgnore]
        public string DefaultAttributePrefix { get; private set; }

        public void SetDefaultAttributePrefix(string prefix)
        {
            DefaultAttributePrefix = prefix;
        }
    }
}
