/*
 * Describes one file the installer handles, as a configuration element whose properties read and
 * write attributes through the base indexer by attribute name. The required attributes are
 * identifier, displayName, fileName and relativeSize. The rest are optional: executor, arguments,
 * the uninstall settings, version, requireClosedProcess, replacePreviousVersions and isEyeRace,
 * plus two child collections of alternate names and prerequisite identifiers. The constructors
 * fill growing subsets of the attributes for entries built in code.
 */
namespace ZalreRia.EyeRace.Bootstrapper.Configuration
{
    using System.Configuration;
    using System.Xml;

    public class FileElement : ConfigurationElement
    {
        public FileElement()
        {
        }

        /// <summary>
        /// The overloads differ only in how many of the leading attributes they set; everything not
        /// passed keeps the value the configuration system gives an unset attribute.
        /// </summary>
        public FileElement(int identifier, string displayName, string fileName)
        {
            Identifier = identifier;
            DisplayName = displayName;
            FileName = fileName;
        }

        public FileElement(int identifier, string displayName, string fileName, string executor)
        {
            Identifier = identifier;
            DisplayName = displayName;
            FileName = fileName;
            Executor = executor;
        }

        public FileElement(int identifier, string displayName, string fileName, string executor, string arguments)
        {
            Identifier = identifier;
            DisplayName = displayName;
            FileName = fileName;
            Executor = executor;
            Arguments = arguments;
        }

        /// <summary>
        /// Marked as a key, yet FilesCollection builds its keys from FileName alone.
        /// </summary>
        [ConfigurationProperty("identifier", IsRequired = true, IsKey = true)]
        public int Identifier
        {
            get
            {
                return (int)this["identifier"];
            }
            set
            {
                this["identifier"] = value;
            }
        }

        [ConfigurationProperty("displayName", IsRequired = true)]
        public string DisplayName
        {
            get
            {
                return (string)this["displayName"];
            }
            set
            {
                this["displayName"] = value;
            }
        }

        /// <summary>
        /// The key FilesCollection uses for lookup by name and for removal, so each file entry
        /// needs its own fileName.
        /// </summary>
        [ConfigurationProperty("fileName", IsRequired = true, IsKey = true)]
        public string FileName
        {
            get
            {
                return (string)this["fileName"];
            }
            set
            {
                this["fileName"] = value;
            }
        }

        [ConfigurationProperty("executor", IsRequired = false, IsKey = false)]
        public string Executor
        {
            get
            {
                return (string)this["executor"];
            }
            set
            {
                this["executor"] = value;
            }
        }

        [ConfigurationProperty("arguments", IsRequired = false, IsKey = false)]
        public string Arguments
        {
            get
            {
                return (string)this["arguments"];
            }
            set
            {
                this["arguments"] = value;
            }
        }

        /// <summary>
        /// This flag and uninstallArguments are separate attributes, so setting uninstall arguments
        /// does not by itself turn the flag on.
        /// </summary>
        [ConfigurationProperty("uninstallBeforeInstall", IsRequired = false, IsKey = false)]
        public bool UninstallBeforeInstall
        {
            get
            {
                return (bool)this["uninstallBeforeInstall"];
            }
            set
            {
                this["uninstallBeforeInstall"] = value;
            }
        }

        [ConfigurationProperty("uninstallArguments", IsRequired = false, IsKey = false)]
        public string UninstallArguments
        {
            get
            {
                return (string)this["uninstallArguments"];
            }
            set
            {
                this["uninstallArguments"] = value;
            }
        }

        [ConfigurationProperty("version", IsRequired = false, IsKey = false)]
        public string Version
        {
            get
            {
                return (string)this["version"];
            }
            set
            {
                this["version"] = value;
            }
        }

        /// <summary>
        /// Required, so loading a file entry without relativeSize raises a configuration error.
        /// </summary>
        [ConfigurationProperty("relativeSize", IsRequired = true, IsKey = false)]
        public int RelativeSize
        {
            get
            {
                return (int)this["relativeSize"];
            }
            set
            {
                this["relativeSize"] = value;
            }
        }

        /// <summary>
        /// The property name and the XML attribute differ: configuration files must write
        /// requireClosedProcess, not requireProcessClosed.
        /// </summary>
        [ConfigurationProperty("requireClosedProcess", IsRequired = false, IsKey = false)]
        public string RequireProcessClosed
        {
            get
            {
                return (string)this["requireClosedProcess"];
            }
            set
            {
                this["requireClosedProcess"] = value;
            }
        }

        [ConfigurationProperty("replacePreviousVersions", IsRequired = false, IsKey = false)]
        public bool ReplacePreviousVersions
        {
            get
            {
                return (bool)this["replacePreviousVersions"];
            }
            set
            {
                this["replacePreviousVersions"] = value;
            }
        }

        /// <summary>
        /// A nested collection; its items are alternateName child elements, each carrying a
        /// displayName attribute, inside an alternateNames element.
        /// </summary>
        [ConfigurationProperty("alternateNames", IsRequired = false, IsKey = false)]
        [ConfigurationCollection(typeof(AlternativeNameCollection), AddItemName = "alternateName")]
        public AlternativeNameCollection AlternateNames
        {
            get
            {
                return (AlternativeNameCollection)this["alternateNames"];
            }
            set
            {
                this["alternateNames"] = value;
            }
        }

        /// <summary>
        /// Items are prerequisite child elements inside prerequisiteFiles, each with an int
        /// identifier attribute; PrerequisiteFileCollection keys them by that number.
        /// </summary>
        [ConfigurationProperty("prerequisiteFiles", IsRequired = false, IsKey = false)]
        [ConfigurationCollection(typeof(PrerequisiteFileCollection), AddItemName = "prerequisite")]
        public PrerequisiteFileCollection PrerequisiteFiles
        {
            get
            {
                return (PrerequisiteFileCollection)this["prerequisiteFiles"];
            }
            set
            {
                this["prerequisiteFiles"] = value;
            }
        }

        /// <summary>
        /// Optional flag read from the isEyeRace attribute.
        /// </summary>
        [ConfigurationProperty("isEyeRace", IsRequired = false, IsKey = false)]
        [ConfigurationCollection(typeof(PrerequisiteFileCollection), AddItemName = "isEyeRace")]
        public bool IsEyeRace
        {
            get
            {
                return (bool)this["isEyeRace"];
            }
            set
            {
                this["isEyeRace"] = value;
            }
        }

        /// <summary>
        /// Forwards to the base serializer without changes, so all attributes are written as the
        /// base class writes them.
        /// </summary>
        protected override bool SerializeElement(XmlWriter writer, bool serializeCollectionKey)
        {
            return base.SerializeElement(writer, serializeCollectionKey);
        }
    }
}
