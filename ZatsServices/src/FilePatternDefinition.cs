/*
 * Defines an XML-serializable object tree: a root holding shared library tokens and a list of
 * binary patterns, where each pattern carries path filters, its own tokens, two regex filter lists
 * and chip and USB VCP filter strings. Every class implements INotifyPropertyChanged, and each
 * property setter stores the new value and then raises PropertyChanged with the property's name.
 * Only replacing a whole collection goes through a setter; adding or removing items inside an
 * ObservableCollection raises that collection's own CollectionChanged event, not PropertyChanged
 * on the owner. Simple values map to XML attributes, and collections map to wrapper elements with
 * fixed item element names.
 */
namespace Zats.Services {
    using System.Xml.Serialization;
    using System.Collections.ObjectModel;
    using System.ComponentModel;


    /// <remarks/>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=false)]
    public class FilePatternDefinition : object, System.ComponentModel.INotifyPropertyChanged {
        
        /// <summary>
        /// Root-level tokens, kept apart from the tokens each BinaryPattern carries; null until
        /// assigned or deserialized, because no constructor creates the collection.
        /// </summary>
        private ObservableCollection<LibToken> libTokensField;
        
        /// <summary>
        /// Serialized as a wrapper element holding BinaryPattern items; also null until assigned,
        /// so readers must check before enumerating.
        /// </summary>
        private ObservableCollection<BinaryPattern> binaryPatternsField;

        /// <remarks/>
        [XmlArrayItem("LibToken", IsNullable=false)]
        public ObservableCollection<LibToken> LibTokens {
            get {
                return this.libTokensField;
            }
            set {
                this.libTokensField = value;
                // Raised after the field is stored, so a handler that reads LibTokens already sees
                // the new collection.
                this.RaisePropertyChanged("LibTokens");
            }
        }
        
        /// <remarks/>
        [XmlArrayItem("BinaryPattern", IsNullable=false)]
        public ObservableCollection<BinaryPattern> BinaryPatterns {
            get {
                return this.binaryPatternsField;
            }
            set {
                this.binaryPatternsField = value;
                // Fires only when a different collection object is assigned, and also when the
                // same one is assigned again, since the setter does not compare values.
                this.RaisePropertyChanged("BinaryPatterns");
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Copies the delegate to a local before the null test, so a handler unsubscribing between
        /// the test and the call cannot cause a null invocation.
        /// </summary>
        protected void RaisePropertyChanged(string propertyName) {
            PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    /// <remarks/>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=false)]
    public class LibToken : object, System.ComponentModel.INotifyPropertyChanged {
        
        private string libraryField;
        
        private string tokenField;
        
        /// <summary>
        /// Serialized as an XML attribute; because of DefaultValue(false), XmlSerializer omits the
        /// attribute whenever the value is false.
        /// </summary>
        private bool skipFrequencyField;
        
        public LibToken() {
            // Sets the same value the DefaultValue attribute declares, so a new token and a
            // deserialized token without the attribute both read false.
            this.skipFrequencyField = false;
        }
        
        /// <remarks/>
        [XmlAttribute()]
        public string Library {
            get {
                return this.libraryField;
            }
            set {
                this.libraryField = value;
                this.RaisePropertyChanged("Library");
            }
        }
        
        /// <remarks/>
        [XmlAttribute()]
        public string Token {
            get {
                return this.tokenField;
            }
            set {
                this.tokenField = value;
                this.RaisePropertyChanged("Token");
            }
        }
        
        /// <remarks/>
        [XmlAttribute()]
        [DefaultValueAttribute(false)]
        public bool SkipFrequency {
            get {
                return this.skipFrequencyField;
            }
            set {
                this.skipFrequencyField = value;
                // Raised even when the value is unchanged, because the setter does not compare old
                // and new.
                this.RaisePropertyChanged("SkipFrequency");
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void RaisePropertyChanged(string propertyName) {
            PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    /// <remarks/>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=false)]
    public class PathFilter : object, System.ComponentModel.INotifyPropertyChanged {
        
        /// <summary>
        /// Stored and serialized exactly as given; this class does not check or interpret the
        /// pattern text.
        /// </summary>
        private string patternField;

        /// <remarks/>
        [XmlAttribute()]
        public string Pattern {
            get {
                return this.patternField;
            }
            set {
                this.patternField = value;
                this.RaisePropertyChanged("Pattern");
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void RaisePropertyChanged(string propertyName) {
            PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    /// <remarks/>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=false)]
    public class BinaryPattern : object, System.ComponentModel.INotifyPropertyChanged {
        
        /// <summary>
        /// Unlike the other lists in this tree, this one is a plain array, so replacing an element
        /// raises no notification of any kind; only assigning a new array does.
        /// </summary>
        private PathFilter[] pathFiltersField;
        
        /// <summary>
        /// Pattern-specific tokens, separate from the root FilePatternDefinition.LibTokens list.
        /// </summary>
        private ObservableCollection<LibToken> libTokensField;
        
        /// <summary>
        /// Each string is written as a RegexFilter element inside the RegexFilters wrapper; the
        /// strings are not compiled or validated here.
        /// </summary>
        private ObservableCollection<string> regexFiltersField;

        /// <summary>
        /// Kept in a separate list and serialized under its own PriorityRegexFilter item name, so
        /// the two filter lists stay apart after a round trip through XML.
        /// </summary>
        private ObservableCollection<string> priorityRegexFiltersField;

        private string chipSeriesField;
        
        /// <summary>
        /// A single string written as an attribute, not a list, so one pattern carries at most one
        /// include filter and one exclude filter for USB VCP.
        /// </summary>
        private string includeUsbVcpRegexFilterField;
        
        private string excludeUsbVcpRegexFilterField;

        /// <remarks/>
        [XmlArrayItem("PathFilter", IsNullable=false)]
        public PathFilter[] PathFilters {
            get {
                return this.pathFiltersField;
            }
            set {
                this.pathFiltersField = value;
                this.RaisePropertyChanged("PathFilters");
            }
        }
        
        /// <remarks/>
        [XmlArrayItem("LibToken", IsNullable=false)]
        public ObservableCollection<LibToken> LibTokens {
            get {
                return this.libTokensField;
            }
            set {
                this.libTokensField = value;
                this.RaisePropertyChanged("LibTokens");
            }
        }
        
        /// <remarks/>
        [XmlArrayItem("RegexFilter", IsNullable=false)]
        public ObservableCollection<string> RegexFilters {
            get {
                return this.regexFiltersField;
            }
            set {
                this.regexFiltersField = value;
                this.RaisePropertyChanged("RegexFilters");
            }
        }

        /// <remarks/>
        [XmlArrayItem("PriorityRegexFilter", IsNullable = false)]
        public ObservableCollection<string> PriorityRegexFilters
        {
            get
            {
                return this.priorityRegexFiltersField;
            }
            set
            {
                this.priorityRegexFiltersField = value;
                this.RaisePropertyChanged("PriorityRegexFilters");
            }
        }

        /// <remarks/>
        [XmlAttribute()]
        public string ChipSeries {
            get {
                return this.chipSeriesField;
            }
            set {
                this.chipSeriesField = value;
                this.RaisePropertyChanged("ChipSeries");
            }
        }
        
        /// <remarks/>
        [XmlAttribute()]
        public string IncludeUsbVcpRegexFilter {
            get {
                return this.includeUsbVcpRegexFilterField;
            }
            set {
                this.includeUsbVcpRegexFilterField = value;
                this.RaisePropertyChanged("IncludeUsbVcpRegexFilter");
            }
        }
        
        /// <remarks/>
        [XmlAttribute()]
        public string ExcludeUsbVcpRegexFilter {
            get {
                return this.excludeUsbVcpRegexFilterField;
            }
            set {
                this.excludeUsbVcpRegexFilterField = value;
                this.RaisePropertyChanged("ExcludeUsbVcpRegexFilter");
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Same copy-then-invoke pattern as the other classes; each class keeps its own event, so
        /// listeners must subscribe to every object they watch.
        /// </summary>
        protected void RaisePropertyChanged(string propertyName) {
            PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
