/*
 * Holds the alternate display names of a file entry as a configuration collection keyed by each
 * element's DisplayName. The new members make the base class's protected names, count and add,
 * remove and clear operations public. The overrides at the end supply element creation and keying.
 */
namespace ZalreRia.EyeRace.Bootstrapper.Configuration
{
    using System.Configuration;

    public class AlternativeNameCollection : ConfigurationElementCollection
    {
        public override ConfigurationElementCollectionType CollectionType
        {
            get
            {
                // AddRemoveClearMap lets the XML use add, remove and clear entries and merges
                // entries from parent configuration levels by key.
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
        /// Replacing at an index removes the old element first, then inserts the new one at the
        /// same position; with three items, setting index 1 leaves the count at three.
        /// </summary>
        public AlternativeNameElement this[int index]
        {
            get
            {
                return (AlternativeNameElement)BaseGet(index);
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

        public new AlternativeNameElement this[string name]
        {
            get
            {
                return (AlternativeNameElement)BaseGet(name);
            }
        }

        public int IndexOf(AlternativeNameElement name)
        {
            return BaseIndexOf(name);
        }

        public void Add(AlternativeNameElement name)
        {
            BaseAdd(name);
        }

        /// <summary>
        /// Does nothing for an element not in the collection; otherwise it removes by the
        /// DisplayName key, which is how the base class finds entries.
        /// </summary>
        public void Remove(AlternativeNameElement name)
        {
            if (BaseIndexOf(name) >= 0)
            {
                BaseRemove(name.DisplayName);
            }
        }

        public void RemoveAt(int index)
        {
            BaseRemoveAt(index);
        }

        public void Remove(string name)
        {
            BaseRemove(name);
        }

        public void Clear()
        {
            BaseClear();
        }

        protected sealed override ConfigurationElement CreateNewElement()
        {
            return new AlternativeNameElement();
        }

        protected ConfigurationElement CreateNewElement(string displayName)
        {
            return new AlternativeNameElement(displayName);
        }

        /// <summary>
        /// Lookups by name, removal and duplicate detection all go through this key, the display
        /// name.
        /// </summary>
        protected override object GetElementKey(ConfigurationElement element)
        {
            return ((AlternativeNameElement)element).DisplayName;
        }

        /// <summary>
        /// Passing false means that adding an element whose key is already present does not throw.
        /// </summary>
        protected override void BaseAdd(ConfigurationElement element)
        {
            BaseAdd(element, false);
        }
    }
}
