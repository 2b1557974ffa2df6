/*
 * Collection of FileElement entries keyed by FileName, which FilesSection exposes as its files
 * child with file items. Public members wrap the protected base operations. The overrides at the
 * end create empty elements during loading, pick the key and make adds not throw on an existing
 * key.
 */
namespace ZalreRia.EyeRace.Bootstrapper.Configuration
{
    using System.Configuration;

    public class FilesCollection : ConfigurationElementCollection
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
        /// Setting an index replaces in place: any existing element there is removed and the new
        /// one inserted at the same position, keeping the count.
        /// </summary>
        public FileElement this[int index]
        {
            get
            {
                return (FileElement)BaseGet(index);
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
        /// Looks up by the fileName key; BaseGet returns null for a name not in the collection.
        /// </summary>
        public new FileElement this[string fileName]
        {
            get
            {
                return (FileElement)BaseGet(fileName);
            }
        }

        public int IndexOf(FileElement file)
        {
            return BaseIndexOf(file);
        }

        public void Add(FileElement file)
        {
            this.BaseAdd(file);
        }

        /// <summary>
        /// Removal goes by the element's FileName key, and an element not found by BaseIndexOf is
        /// ignored.
        /// </summary>
        public void Remove(FileElement file)
        {
            if (BaseIndexOf(file) >= 0)
            {
                BaseRemove(file.FileName);
            }
        }

        public void RemoveAt(int index)
        {
            BaseRemoveAt(index);
        }

        public void Remove(string fileName)
        {
            BaseRemove(fileName);
        }

        public void Clear()
        {
            BaseClear();
        }

        /// <summary>
        /// The loader calls this parameterless factory for each file item read from XML; the
        /// overloads below build entries with attributes preset.
        /// </summary>
        protected sealed override ConfigurationElement CreateNewElement()
        {
            return new FileElement();
        }

        protected ConfigurationElement CreateNewElement(int identifier, string displayName, string fileName)
        {
            return new FileElement(identifier, displayName, fileName);
        }

        protected ConfigurationElement CreateNewElement(int identifier, string displayName, string fileName, string executor)
        {
            return new FileElement(identifier, displayName, fileName, executor);
        }

        protected ConfigurationElement CreateNewElement(int identifier, string displayName, string fileName, string executor, string arguments)
        {
            return new FileElement(identifier, displayName, fileName, executor, arguments);
        }

        /// <summary>
        /// FileName is the single key, even though identifier is also marked as a key on
        /// FileElement.
        /// </summary>
        protected override object GetElementKey(ConfigurationElement element)
        {
            return ((FileElement)element).FileName;
        }

        /// <summary>
        /// Routes the one-argument add through BaseAdd with throwIfExists false, so an element
        /// whose key is already present does not raise an exception.
        /// </summary>
        protected override void BaseAdd(ConfigurationElement element)
        {
            BaseAdd(element, false);
        }
    }
}
