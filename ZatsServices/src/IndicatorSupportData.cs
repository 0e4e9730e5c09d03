using System.Collections.Generic;
using System.Linq;
using System.Text;
using Newtonsoft.Json;
using Zats.Services.CommandClassesImpl;
using ZatsServices_netcore.CommandClassesImpl.Definitions.Interfaces;

namespace Zats.Services
{
    /// <summary>
    /// Indicator Command Class data: the Indicator 0 value (version 1) and the indicators with their properties.
    /// </summary>
    public class IndicatorSupportData : CommandClassSupportData
    {
        [NestedControl(1)]
        public List<Indicator> Indicators { get; set; } = new List<Indicator>();
        public byte Indicator0Value { get; set; }

        /// <summary>
        /// Adds the property (or sets its value) to the indicator, adding the indicator if it is not there yet; a
        /// description given replaces the indicator's one.
        /// </summary>
        public void AddIndicator(byte indicatorId, byte propertyId, byte value, string description = null)
        {
            var indicator = Indicators.Find(x => x.Id == indicatorId);
            if (indicator == null)
            {
                indicator = new Indicator(indicatorId, new List<IndicatorProperty>(), description ?? string.Empty);
                Indicators.Add(indicator);
            }
            else if (description != null)
            {
                indicator.Description = Encoding.UTF8.GetBytes(description).ToList();
            }
            var property = indicator.Properties.Find(x => x.PropertyId == propertyId);
            if (property == null)
            {
                indicator.Properties.Add(new IndicatorProperty(propertyId, value));
            }
            else
            {
                property.PropertyValue = value;
            }
        }

        public void AddIndicator(IndicatorIdNames indicatorId, IndicatorPropertyNames propertyId, byte value, string description = null)
        {
            AddIndicator((byte)indicatorId, (byte)propertyId, value, description);
        }

        /// <summary>
        /// Whether the value is in the range the Indicator Command Class gives the property.
        /// </summary>
        public bool ValidatePropertyValue(byte propertyId, byte value)
        {
            switch (propertyId)
            {
                case 0x01: // Multilevel: 0..99 or 0xFF (restore)
                case 0x02: // Binary
                case 0x08: // Timeout 1/100 seconds
                    return value <= 0x63 || (value == 0xFF && propertyId != 0x08);
                case 0x07: // Timeout seconds
                    return value <= 0x3B;
                case 0x09: // Sound level: 0..100 or 0xFF (restore)
                    return value <= 0x64 || value == 0xFF;
                default:
                    return true;
            }
        }
    }

    public class Indicator : INestedItem
    {
        public byte Id { get; set; }
        [JsonIgnore]
        public IndicatorIdNames IdName { get { return (IndicatorIdNames)Id; } set { Id = (byte)value; } }
        [JsonIgnore]
        public int NestedId { get { return Id; } set { Id = (byte)value; } }
        public List<IndicatorProperty> Properties { get; set; }
        /// <summary>
        /// UTF-8 text, sent in the Description Report of a manufacturer defined indicator (0x80..0x9F).
        /// </summary>
        public List<byte> Description { get; set; }

        public Indicator()
        {
        }

        public Indicator(byte id, List<IndicatorProperty> properties, string description)
        {
            Id = id;
            Properties = properties;
            Description = Encoding.UTF8.GetBytes(description ?? string.Empty).ToList();
        }
    }

    public class IndicatorProperty : INestedItem
    {
        public byte PropertyId { get; set; }
        [CustomDataParameter(1, "Value", UiControl.TextBox, InputType.Decimal, EditType.Config | EditType.Edit | EditType.View)]
        public byte PropertyValue { get; set; }
        [JsonIgnore]
        public IndicatorPropertyNames IdName { get { return (IndicatorPropertyNames)PropertyId; } set { PropertyId = (byte)value; } }
        [JsonIgnore]
        public int NestedId { get { return PropertyId; } set { PropertyId = (byte)value; } }

        public IndicatorProperty()
        {
        }

        public IndicatorProperty(byte propertyId, byte propertyValue)
        {
            PropertyId = propertyId;
            PropertyValue = propertyValue;
        }
    }
}
