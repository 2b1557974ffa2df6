/*
 * One alternate name for a file entry, stored in the displayName attribute that its collection
 * uses as the key.
 */
namespace ZalreRia.EyeRace.Bootstrapper.Configuration
{
    using System.Configuration;
    using System.Xml;

    public class AlternativeNameElement : ConfigurationElement
    {
        public AlternativeNameElement()
        {
        }

        public AlternativeNameElement(string displayName)
        {
            this.DisplayName = displayName;
        }

        /// <summary>
        /// Required, so an alternateName entry without displayName fails when the configuration
        /// loads.
        /// </summary>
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

        protected override bool SerializeElement(XmlWriter writer, bool serializeCollectionKey)
        {
            return base.SerializeElement(writer, serializeCollectionKey);
        }
    }
}
