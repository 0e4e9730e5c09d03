/*
 * Defines the XML root that holds a list of Profile entries, serialized as a Profiles wrapper with
 * one Profile element per item. Assigning a new list raises PropertyChanged; adding or removing
 * profiles raises only the collection's own CollectionChanged event.
 */
namespace Zats.Services {
    using System.Xml.Serialization;
    using System.Collections.ObjectModel;


    /// <remarks/>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=false)]
    public class ZatsDefinition : object, System.ComponentModel.INotifyPropertyChanged {
        
        /// <summary>
        /// Null until assigned or deserialized, because no constructor creates the collection.
        /// </summary>
        private ObservableCollection<Profile> profilesField;

        /// <remarks/>
        [XmlArrayItem("Profile", IsNullable=false)]
        public ObservableCollection<Profile> Profiles {
            get {
                return this.profilesField;
            }
            set {
                this.profilesField = value;
                this.RaisePropertyChanged("Profiles");
            }
        }

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Copies the handler to a local before the null test, so an unsubscribe between the test
        /// and the call cannot invoke null.
        /// </summary>
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
