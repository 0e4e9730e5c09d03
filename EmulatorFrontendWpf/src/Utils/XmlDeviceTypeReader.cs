/*
 * Reads a device class XML file and maps generic and specific class names to their byte keys, or
 * lists every generic class with its specific classes. Each key is stored as hex text in the
 * node's key attribute.
 */
using System;
using System.Collections.Generic;
using System.Xml;

namespace EmulatorFrontendWpf.Utils
{
    public class XmlDeviceTypeReader
    {

        private XmlDocument ZWClasses { get; set; }
        public XmlDeviceTypeReader(string filePath)
        {
            this.ZWClasses = new XmlDocument();
            // The file is loaded once here, and every later lookup queries this in-memory
            // document.
            this.ZWClasses.Load(filePath);
        }

        public byte GenericDeviceClassByteFromName(string gdcn)
        {
            // Finds the first gen_dev with that name and parses its key as base 16, so "10" gives
            // 16. A missing node throws.
            return Convert.ToByte(this.ZWClasses.SelectSingleNode("//gen_dev[@name='" + gdcn + "']").Attributes["key"].Value, 16);
        }

        public byte SpecificDeviceClassByteFromName(string gdcn, string sdcn)
        {
            // The specific class is searched only under the named generic class, so one specific
            // name can map to different bytes under different generic classes.
            return Convert.ToByte(this.ZWClasses.SelectSingleNode($"//gen_dev[@name='{gdcn}']/spec_dev[@name='{sdcn}']").Attributes["key"].Value, 16);
        }

        public List<GenericDeviceType> getGenericDeviceTypes()
        {
            List<GenericDeviceType> returnList = new List<GenericDeviceType>();

            XmlNodeList genLst = this.ZWClasses.SelectNodes("//gen_dev");

            foreach(XmlNode gen in genLst)
            {
                byte b = Convert.ToByte(gen.Attributes["key"].Value, 16);
                string n = gen.Attributes["name"].Value;

                GenericDeviceType genDt = new GenericDeviceType()
                {
                    Byte = b,
                    Name = n,
                    SpecificDeviceTypes = new List<SpecificDeviceType>()
                };

                // Relative path, so only the direct spec_dev children of this gen_dev are read.
                XmlNodeList specLst = gen.SelectNodes("spec_dev");

                foreach(XmlNode spec in specLst)
                {
                    byte sb = Convert.ToByte(spec.Attributes["key"].Value, 16);
                    string sn = spec.Attributes["name"].Value;

                    genDt.SpecificDeviceTypes.Add(new SpecificDeviceType()
                    {
                        Byte = sb,
                        Name = sn
                    });
                }

                returnList.Add(genDt);
            }

            return returnList;
        }
    }
}
