/*
 * Decides whether a type counts as a simple value: one of the listed primitive types, its nullable
 * form, or any enum or nullable enum.
 */
using System;
using System.Linq;
using System.Collections.Generic;

namespace Pelrovia.EM.Common
{
    public static class PrimitiveTypes
    {
        public static readonly Type[] List;

        static PrimitiveTypes()
        {
            var primitiveTypes = new[]
                {
                    typeof (Enum),
                    typeof (String),
                    typeof (Char),
                    typeof (Boolean),
                    typeof (Byte),
                    typeof (Int16),
                    typeof (Int32),
                    typeof (Int64),
                    typeof (Single),
                    typeof (Double),
                    typeof (Decimal),
                    typeof (SByte),
                    typeof (UInt16),
                    typeof (UInt32),
                    typeof (UInt64),
                    typeof (TimeSpan)
                };

            // Enum and String are not value types, so only the other fourteen types get Nullable
            // forms, which gives thirty types in List.
            var nullablePrimitiveTypes = primitiveTypes.Where(t => t.IsValueType).Select(t => typeof(Nullable<>).MakeGenericType(t));

            List = primitiveTypes.Concat(nullablePrimitiveTypes).ToArray();
        }

        public static bool IsPrimitive(Type type)
        {
            // typeof(Enum).IsAssignableFrom accepts every enum type, but no listed type accepts a
            // nullable enum, so that case is checked through its underlying type below.
            if (List.Any(x => x.IsAssignableFrom(type))) return true;
            var underlyingType = Nullable.GetUnderlyingType(type);
            return underlyingType != null && underlyingType.IsEnum;
        }
    }
}
