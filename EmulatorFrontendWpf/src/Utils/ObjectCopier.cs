/*
 * Extension helpers for copying objects. Clone makes a deep copy by serializing to JSON and
 * reading it back. CopyProperties uses reflection to copy property values onto another object of
 * the same runtime type.
 */
using Newtonsoft.Json;
using System;
using System.Linq;

namespace EmulatorFrontendWpf.Utils
{
    public static class ObjectCopier
    {
        public static T Clone<T>(this T source)
        {
            // A null source gives default(T) without serializing anything.
            if (ReferenceEquals(source, null))
            {
                return default(T);
            }

            // Replace makes collections created by constructors get replaced rather than added to,
            // so items are not doubled.
            // Type names travel where a value's type is not the declared one (support data held as
            // CommandClassSupportData), so the copy has the same concrete types.
            var deserializeSettings = new JsonSerializerSettings { ObjectCreationHandling = ObjectCreationHandling.Replace, TypeNameHandling = TypeNameHandling.Auto };
            // The same settings are used for writing and reading, and members that Json.NET does
            // not serialize are not carried into the copy.
            return JsonConvert.DeserializeObject<T>(JsonConvert.SerializeObject(source, typeof(T), deserializeSettings), deserializeSettings);

        }

        public static void CopyProperties(this object source, object destination)
        {
            if (source == null || destination == null)
                throw new Exception("Source or/and Destination Objects are null");
            var typeDest = destination.GetType();
            var typeSrc = source.GetType();

            // Types must match exactly, so a destination of a derived type also throws.
            if (typeSrc != typeDest)
            {
                throw new Exception("Source and Destination Objects are of a different type");
            }

            // Picks each readable property whose destination setter is public, non-static and
            // accepts the source property's type; a property with no public setter is skipped.
            var results = from srcProp in typeSrc.GetProperties()
                          let targetProperty = typeDest.GetProperty(srcProp.Name)
                          where srcProp.CanRead
                                && targetProperty != null
                                && (targetProperty.GetSetMethod(true) != null && !targetProperty.GetSetMethod(true).IsPrivate)
                                && targetProperty.GetSetMethod() != null
                                && (targetProperty.GetSetMethod().Attributes & System.Reflection.MethodAttributes.Static) == 0
                                && targetProperty.PropertyType.IsAssignableFrom(srcProp.PropertyType)
                          select new { sourceProperty = srcProp, targetProperty = targetProperty };
            foreach (var props in results)
            {
                // Values are assigned as they are, so reference-type properties end up shared by
                // the source and the destination.
                props.targetProperty.SetValue(destination, props.sourceProperty.GetValue(source, null), null);
            }
        }
    }
}
