/*
 * Collection of PrerequisiteFileElement entries whose key is the int Identifier rather than a
 * string. Because of that, the string-based indexer and Remove parse their argument to an int, and
 * removal by element passes the identifier as the key. The rest mirrors the other file
 * configuration collections.
 */
namespace ZalreRia.EyeRace.Bootstrapper.Configuration
{
    using System.Configuration;

    public class PrerequisiteFileCollection : ConfigurationElementCollection
    {
        public override ConfigurationElementCollectionType CollectionType
        {
            get
            {
                return ConfigurationElementCollectionType.AddRemoveClearMap;
            }
        }

        public new string RemoveElementName
        {
            get
            {
                return base.RemoveElementName;
            }
        }

        public new int Count
        {
            get
            {
                return base.Count;
            }
        }

        public new string AddElementName
        {
            get
            {
                return base.AddElementName;
            }

            set
            {
                base.AddElementName = value;
            }
        }

        public new string ClearElementName
        {
            get
            {
                return base.ClearElementName;
            }

            set
            {
                base.ClearElementName = value;
            }
        }

        /// <summary>
        /// Setting an index removes any element there and inserts the new one at the same position.
        /// </summary>
        public PrerequisiteFileElement this[int index]
        {
            get
            {
                return (PrerequisiteFileElement)BaseGet(index);
            }
            set
            {
                if (BaseGet(index) != null)
                {
                    BaseRemoveAt(index);
                }

                BaseAdd(index, value);
            }
        }

        /// <summary>
        /// int.Parse throws FormatException for non-numeric text such as abc; a number with no
        /// matching entry gives null.
        /// </summary>
        public new PrerequisiteFileElement this[string name]
        {
            get
            {
                // Boxed, so that BaseGet takes the identifier as the key and not as an index.
                return (PrerequisiteFileElement)BaseGet((object)int.Parse(name));
            }
        }

        public int IndexOf(PrerequisiteFileElement name)
        {
            return BaseIndexOf(name);
        }

        public void Add(PrerequisiteFileElement name)
        {
            BaseAdd(name);
        }

        /// <summary>
        /// Skips elements not in the collection; otherwise it removes by the int identifier, which
        /// matches the key built in GetElementKey.
        /// </summary>
        public void Remove(PrerequisiteFileElement prereq)
        {
            if (BaseIndexOf(prereq) >= 0)
            {
                BaseRemove(prereq.Identifier);
            }
        }

        public void RemoveAt(int index)
        {
            BaseRemoveAt(index);
        }

        /// <summary>
        /// The name is the element's int identifier as text, parsed to the key type.
        /// </summary>
        public void Remove(string name)
        {
            // For example, 3 removes the entry with identifier 3, not the element at position 3.
            BaseRemove(int.Parse(name));
        }

        public void Clear()
        {
            BaseClear();
        }

        protected sealed override ConfigurationElement CreateNewElement()
        {
            return new PrerequisiteFileElement();
        }

        /// <summary>
        /// Keys are boxed ints, and a boxed int never equals a string, which is why lookups parse
        /// text before using it as a key.
        /// </summary>
        protected override object GetElementKey(ConfigurationElement element)
        {
            return ((PrerequisiteFileElement)element).Identifier;
        }

        /// <summary>
        /// With throwIfExists false, adding an element whose identifier is already present does not
        /// throw.
        /// </summary>
        protected override void BaseAdd(ConfigurationElement element)
        {
            BaseAdd(element, false);
        }
    }
}
