/*
 * A single prerequisite reference holding only an int identifier, which PrerequisiteFileCollection
 * uses as its key; the int constructor sets it for entries built in code.
 */
namespace ZalreRia.EyeRace.Bootstrapper.Configuration
{
    using System.Configuration;
    using System.Xml;

    public class PrerequisiteFileElement : ConfigurationElement
    {
        public PrerequisiteFileElement()
        {
        }

        public PrerequisiteFileElement(int identifier)
        {
            this.Identifier = identifier;
        }

        /// <summary>
        /// Required, so a prerequisite item without an identifier, or with text that is not an int,
        /// fails when loading.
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

        protected override bool SerializeElement(XmlWriter writer, bool serializeCollectionKey)
        {
            return base.SerializeElement(writer, serializeCollectionKey);
        }
    }
}
