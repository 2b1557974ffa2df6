/*
 * Configuration section holding a validated name, one standalone file element and the files
 * collection; FileConfigurationHelper opens it from the executable's configuration by section
 * name.
 */
namespace ZalreRia.EyeRace.Bootstrapper.Configuration
{
    using System.Configuration;

    public class FilesSection : ConfigurationSection
    {
        /// <summary>
        /// Name must be 1 to 60 characters with none of the listed characters, space included, so a
        /// value like my files fails validation.
        /// </summary>
        [StringValidator(InvalidCharacters = " ~!@#$%^&*()[]{}/;'\"|\\", MinLength = 1, MaxLength = 60)]
        [ConfigurationProperty("name", DefaultValue = "files", IsRequired = true, IsKey = false)]
        public string Name
        {
            get
            {
                return (string)this["name"];
            }
            set
            {
                this["name"] = value;
            }
        }

        [ConfigurationProperty("file")]
        public FileElement Simple
        {
            get
            {
                return (FileElement)this["file"];
            }
        }

        /// <summary>
        /// Read from the files element, whose entries are file items; this is the collection
        /// FileConfigurationHelper returns.
        /// </summary>
        [ConfigurationProperty("files", IsDefaultCollection = false)]
        [ConfigurationCollection(typeof(FilesCollection), AddItemName = "file")]
        public FilesCollection Files
        {
            get
            {
                return (FilesCollection)this["files"];
            }
        }

        protected override string SerializeSection(ConfigurationElement parentElement, string name, ConfigurationSaveMode saveMode)
        {
            return base.SerializeSection(parentElement, name, saveMode);
        }
    }
}
