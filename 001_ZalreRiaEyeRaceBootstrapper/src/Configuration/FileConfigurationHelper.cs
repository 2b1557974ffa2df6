namespace ZalreRia.EyeRace.Bootstrapper.Configuration
{
    using System.Configuration;

    /// <summary>
    /// Reads file sections from the executing program's own .config file.
    /// </summary>
    public static class FileConfigurationHelper
    {
        /// <summary>
        /// Opens and returns the config section in the currently executing file
        /// </summary>
        /// <param name="name">Name of the section</param>
        public static FilesSection GetFilesSection(string name)
        {
            // OpenExeConfiguration reloads the config on each call, so repeated calls read the
            // file again.
            var configuration = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
            // The as cast yields null both when the section is missing and when it has another
            // type; callers must handle null.
            return configuration.GetSection(name) as FilesSection;
        }

        /// <summary>
        /// Opens and returns the config files collection in the currently executing file
        /// If the config section does not exist it will return an empty collection instead
        /// </summary>
        /// <param name="name">Name of the section</param>
        public static FilesCollection GetCollectionInFilesSection(string name)
        {
            var configuration = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
            FilesSection section = configuration.GetSection(name) as FilesSection;
            if (section == null)
            {
                return new FilesCollection();
            }

            return section.Files;
        }
    }
}
