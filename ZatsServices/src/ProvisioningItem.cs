/*
 * Describes one provisioning entry, with an optional node id, a DSK byte array, a state, a
 * comment, grant schemes, node options and a list of metadata extensions, serialized with
 * XmlSerializer. Each setter stores the value and raises PropertyChanged with the property name.
 * The constructor sets the same defaults that the DefaultValue attributes declare, so those values
 * are left out of the XML and come back unchanged on reading.
 */
using System;
using System.Xml.Serialization;
using System.Collections.Generic;
using System.ComponentModel;

namespace Zats.Services
{
    /// <remarks/>
    [System.SerializableAttribute()]
    public class ProvisioningItem : object, System.ComponentModel.INotifyPropertyChanged
    {

        /// <summary>
        /// Marked XmlElement rather than XmlArray, so each extension is written as a repeated
        /// Metadata element directly under the item, with no wrapper; the list stays null until
        /// assigned.
        /// </summary>
        private List<ProvisioningItemExtension> metadataField;

        private ushort nodeIdField;

        /// <summary>
        /// Written as a hexBinary attribute, so the bytes appear as a hexadecimal string; a null
        /// array leaves the attribute out.
        /// </summary>
        private byte[] dskField;

        private PreKittingState stateField;

        private string commentField;

        private byte grantSchemesField;

        private byte nodeOptionsField;

        /// <remarks/>
        public ProvisioningItem()
        {
            // Zero matches DefaultValue "0", so an item whose node id is still 0 serializes
            // without a NodeId attribute.
            this.nodeIdField = ((ushort)(0));
            this.stateField = PreKittingState.Pending;
            // Must stay equal to the DefaultValue "135" on GrantSchemes; if they differ, a value
            // equal to the attribute would be omitted on writing and then come back as the
            // constructor value on reading.
            this.grantSchemesField = ((byte)(135));
            // Paired with DefaultValue "64" on NodeOptions under the same rule.
            this.nodeOptionsField = ((byte)(64));
        }

        /// <remarks/>
        [XmlElement("Metadata")]
        public List<ProvisioningItemExtension> Metadata
        {
            get
            {
                return this.metadataField;
            }
            set
            {
                this.metadataField = value;
                this.RaisePropertyChanged("Metadata");
            }
        }

        /// <remarks/>
        [XmlAttribute()]
        [DefaultValue(typeof(ushort), "0")]
        public ushort NodeId
        {
            get
            {
                return this.nodeIdField;
            }
            set
            {
                this.nodeIdField = value;
                this.RaisePropertyChanged("NodeId");
            }
        }

        /// <remarks/>
        [XmlAttribute(DataType = "hexBinary")]
        public byte[] Dsk
        {
            get
            {
                return this.dskField;
            }
            set
            {
                this.dskField = value;
                this.RaisePropertyChanged("Dsk");
            }
        }

        /// <remarks/>
        [XmlAttribute()]
        [DefaultValue(PreKittingState.Pending)]
        public PreKittingState State
        {
            get
            {
                return this.stateField;
            }
            // Written as an attribute using the enum member's name, and omitted while it is
            // Pending.
            set
            {
                this.stateField = value;
                this.RaisePropertyChanged("State");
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

        /// <remarks/>
        [XmlAttribute()]
        [DefaultValue(typeof(byte), "135")]
        public byte GrantSchemes
        {
            get
            {
                return this.grantSchemesField;
            }
            set
            {
                this.grantSchemesField = value;
                this.RaisePropertyChanged("GrantSchemes");
            }
        }

        /// <remarks/>
        [XmlAttribute()]
        [DefaultValue(typeof(byte), "64")]
        public byte NodeOptions
        {
            get
            {
                return this.nodeOptionsField;
            }
            set
            {
                this.nodeOptionsField = value;
                this.RaisePropertyChanged("NodeOptions");
            }
        }

        #region INotifyPropertyChanged specifics
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        protected void RaisePropertyChanged(string propertyName)
        {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null))
            {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion
    }
}
