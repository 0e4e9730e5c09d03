/*
 * Holds one metadata entry for a provisioning item: a type, an elective flag, text and a comment,
 * all written as XML attributes. Each setter stores the value and raises PropertyChanged with the
 * property name, so bound views update when an entry is edited.
 */
using System;
using System.Xml.Serialization;
using System.ComponentModel;

namespace Zats.Services
{
    /// <remarks/>
    [System.SerializableAttribute()]
    public class ProvisioningItemExtension : object, System.ComponentModel.INotifyPropertyChanged
    {
        /// <summary>
        /// Not set in the constructor, so a new entry holds the enum's zero value; because it has
        /// no DefaultValue attribute, it is always written.
        /// </summary>
        private ProvisioningItemExtensionTypes typeField;

        private bool isElectiveField;

        /// <summary>
        /// Free text with no format check here; a null value leaves the attribute out of the XML.
        /// </summary>
        private string textField;

        private string commentField;

        /// <remarks/>
        public ProvisioningItemExtension()
        {
            // Matches DefaultValue(false), so an entry that is not elective serializes without an
            // IsElective attribute.
            this.isElectiveField = false;
        }

        /// <remarks/>
        [XmlAttribute()]
        public ProvisioningItemExtensionTypes Type
        {
            get
            {
                return this.typeField;
            }
            set
            {
                this.typeField = value;
                this.RaisePropertyChanged("Type");
            }
        }

        /// <remarks/>
        [XmlAttribute()]
        [DefaultValueAttribute(false)]
        public bool IsElective
        {
            get
            {
                return this.isElectiveField;
            }
            set
            {
                this.isElectiveField = value;
                this.RaisePropertyChanged("IsElective");
            }
        }

        /// <remarks/>
        [XmlAttribute()]
        public string Text
        {
            get
            {
                return this.textField;
            }
            set
            {
                this.textField = value;
                this.RaisePropertyChanged("Text");
            }
        }

        /// <remarks/>
        [XmlAttribute()]
        public string Comment
        {
            get
            {
                return this.commentField;
            }
            set
            {
                this.commentField = value;
                this.RaisePropertyChanged("Comment");
            }
        }

        #region INotifyPropertyChanged specifics
        public event PropertyChangedEventHandler PropertyChanged;

        protected void RaisePropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null))
            {
                propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion
    }


}
