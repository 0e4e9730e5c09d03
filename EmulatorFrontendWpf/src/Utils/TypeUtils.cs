/*
 * Extension methods that turn enum values into display text from their Description attribute,
 * build value-and-text pairs for lists, and strip the "Command Class " prefix from command class
 * names.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace EmulatorFrontendWpf.Utils
{
    static class TypeUtils
    {
        public static string GetDescription(this object enumerationValue)
        {
            // Reads the Description attribute of the member named by ToString() and falls back to
            // the ToString() text when there is none. A null value is not allowed.
            var type = enumerationValue.GetType();

            var memberInfo = type.GetMember(enumerationValue.ToString());
            if (memberInfo != null && memberInfo.Length > 0)
            {
                var attrs = memberInfo[0].GetCustomAttributes(typeof(DescriptionAttribute), false);

                if (attrs != null && attrs.Length > 0)
                {
                    return ((DescriptionAttribute)attrs[0]).Description;
                }
            }

            return enumerationValue.ToString();
        }

        public static List<KeyValuePair<object, string>> GetEnumKeyValuePairs(this Type enumerationType)
        {
            List<KeyValuePair<object, string>> keyValuePairs = new List<KeyValuePair<object, string>>();
            // A null or non-enum type gives an empty list.
            if (enumerationType != null && enumerationType.IsEnum)
            {
                foreach (var enumValue in enumerationType.GetEnumValues())
                {
                    keyValuePairs.Add(new KeyValuePair<object, string>(enumValue, GetDescription(enumValue)));
                }
            }

            return keyValuePairs;
        }

        public static List<KeyValuePair<object, string>> GetListEnumKeyValuePairs(this IEnumerable valuesList)
        {
            List<KeyValuePair<object, string>> keyValuePairs = new List<KeyValuePair<object, string>>();
            foreach (var enumValue in valuesList)
            {
                keyValuePairs.Add(new KeyValuePair<object, string>(enumValue, GetDescription(enumValue)));
            }

            try
            {
                // Pairs are sorted by their description text; if sorting throws, the unsorted list
                // is returned.
                keyValuePairs = keyValuePairs.OrderBy(x => x.Value).ToList();
            }
            catch (Exception)
            {

            }

            return keyValuePairs;
        }

        public static string GetShortName(this ZWave.Xml.Application.CommandClass commandClass)
        {
            var name = "";

            if (commandClass != null)
            {
                // "Command Class Basic" becomes "Basic", text without the prefix is kept whole,
                // and a null class gives "".
                if (commandClass.Text.StartsWith("Command Class "))
                {
                    name = commandClass.Text.Substring("Command Class ".Length);
                }
                else
                {
                    name = commandClass.Text;
                }
            }

            return name;
        }

    }
}
