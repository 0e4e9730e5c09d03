/*
 * Checks that the tool's data types survive XML serialization with their values and defaults, and
 * that JsonUtils stores one JSON file per type in a folder. JsonUtils returns null for an empty or
 * invalid file.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Xml.Serialization;
using Xunit;
using Zats.Services;

namespace Tests.Services
{
    public class DataFileTests
    {
        /// <summary>
        /// Serializes to a string, hands back that XML text so tests can check attributes, and
        /// returns the deserialized copy.
        /// </summary>
        static T XmlRoundTrip<T>(T value, out string xml)
        {
            var serializer = new XmlSerializer(typeof(T));
            var writer = new StringWriter();
            serializer.Serialize(writer, value);
            xml = writer.ToString();
            return (T)serializer.Deserialize(new StringReader(xml));
        }

        [Fact]
        public void XmlFiles_CacheFilePatternsAndProvisioningList()
        {
            var cache = XmlRoundTrip(new ZatsCache { ProgrammingResults = new Collection<ProgrammingResult> { new ProgrammingResult { PName = "COM4", RetValue = "0", ModifiedAt = new DateTime(2024, 5, 1) } } }, out _);
            Assert.Equal(("COM4", "0", new DateTime(2024, 5, 1)), (cache.ProgrammingResults[0].PName, cache.ProgrammingResults[0].RetValue, cache.ProgrammingResults[0].ModifiedAt));

            var patterns = XmlRoundTrip(new FilePatternDefinition
            {
                LibTokens = new ObservableCollection<LibToken> { new LibToken { Library = "DoorLock", Token = "DL", SkipFrequency = true } },
                BinaryPatterns = new ObservableCollection<BinaryPattern> { new BinaryPattern { PathFilters = new[] { new PathFilter { Pattern = "*.hex" } }, ChipSeries = "series-A", RegexFilters = new ObservableCollection<string> { "EU" } } }
            }, out _);
            Assert.True(patterns.LibTokens[0].SkipFrequency);
            Assert.Equal(("*.hex", "series-A", "EU"), (patterns.BinaryPatterns[0].PathFilters[0].Pattern, patterns.BinaryPatterns[0].ChipSeries, patterns.BinaryPatterns[0].RegexFilters[0]));

            var item = new ProvisioningItem { Dsk = new byte[] { 0x12, 0xAB }, NodeId = 5, Metadata = new List<ProvisioningItemExtension> { new ProvisioningItemExtension { Type = ProvisioningItemExtensionTypes.Name, Text = "lamp" } } };
            var read = XmlRoundTrip(item, out string xml);
            // The DSK bytes 0x12, 0xAB are written as one hex attribute, "12AB".
            Assert.Contains("Dsk=\"12AB\"", xml);
            // State was never set, so it is left out of the XML and reads back as Pending.
            // GrantSchemes was never set either and reads back as 135.
            Assert.DoesNotContain("State=", xml);
            Assert.Equal((PreKittingState.Pending, (byte)135, (ushort)5, "lamp"), (read.State, read.GrantSchemes, read.NodeId, read.Metadata[0].Text));
        }

        [Fact]
        public void JsonUtils_SavesAndLoadsByTypeNameInAFolder()
        {
            string folder = Directory.CreateTempSubdirectory().FullName;
            // The file is named after the type, which Load<ZatsDefinition> below uses to find it.
            JsonUtils.Save(folder, new ZatsDefinition { Profiles = new ObservableCollection<Profile> { new Profile() } });

            Assert.True(File.Exists(Path.Combine(folder, "ZatsDefinition.json")));
            Assert.Single(JsonUtils.Load<ZatsDefinition>(folder).Profiles);
            File.WriteAllText(Path.Combine(folder, "ZatsCache.json"), " ");
            // A file holding only whitespace loads as null rather than throwing.
            Assert.Null(JsonUtils.Load<ZatsCache>(folder));
            Assert.Null(JsonUtils.ToValue<ZatsCache>("{not json"));
        }
    }
}
