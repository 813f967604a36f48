using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace VideoOS.Reporting.Web.Plugin.Base
{
    /// <summary>
    /// Utility class to aid with string->enum and numeric->enum conversions.
    /// </summary>
    public static class EnumUtility
    {
        /// <summary>
        /// Returns true if the template parameter supplied contains the <see cref="FlagsAttribute"/>, which enables
        /// you to indicate that the enum elements should be treated as flags that can be combined.
        /// </summary>
        /// <param name="enumType">Type of the enum that to be queried.</param>
        /// <returns>True if System.FlagsAttribute is used, False otherwise.</returns>
        /// <exception cref="System.ArgumentNullException"></exception>
        public static bool IsFlaggedEnum(Type enumType)
        {
            if (enumType == null)
            {
                throw new ArgumentNullException("enumType");
            }

            if (!enumType.IsEnum)
            {
                return false;
            }

            Object[] attributes = enumType.GetCustomAttributes(true);

            foreach (Object attribute in attributes)
            {
                // Matches by the attribute's type name, which is what Attribute.ToString returns.
                if (attribute.ToString() == "System.FlagsAttribute")
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Validate a <see cref="FlagsAttribute">flagged enum</see> value to ensure it does not try to
        /// instantiate the enum with a value that does not exist within the enum's definition.
        /// </summary>
        /// <param name="valueToValidate"></param>
        /// <returns>True if the value is valid; false otherwise.</returns>
        /// <exception cref="System.ArgumentNullException"></exception>
        public static bool IsValidFlaggedEnum(Enum valueToValidate)
        {
            if (valueToValidate == null)
            {
                throw new ArgumentNullException("valueToValidate");
            }

            Int32 validValues = 0;

            // Only Int32-based enums are checked, because the loop below unboxes each member as
            // Int32. Any other underlying type returns false, even for a declared value.
            if (Enum.GetUnderlyingType(valueToValidate.GetType()) != typeof(Int32))
            {
                return false;
            }

            // Add up all the members of the enum
            foreach (Int32 item in Enum.GetValues(valueToValidate.GetType()))
            {
                // Example: members 1, 2 and 4 give validValues 7. A value of 9 has bit 8 outside
                // that mask and is rejected, while 5 passes.
                validValues |= item;
            }

            // Build a mask of invalid values
            Int32 invalidValuesMask = ~validValues;

            // And, make sure the enum's value doesn't contain any of those invalid values
            if ((Convert.ToInt32(valueToValidate, CultureInfo.InvariantCulture) & invalidValuesMask) > 0)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Validate that a given <see cref="FlagsAttribute">flagged enum</see> value does not
        /// try to instantiate the enum with a value that does not exist within the enum's definition.
        /// </summary>
        /// <param name="valueToValidate"></param>
        /// <returns>True if the value is valid; false otherwise.</returns>
        /// <exception cref="System.ArgumentNullException"></exception>
        public static bool IsValidEnum(Enum valueToValidate)
        {
            if (valueToValidate == null)
            {
                throw new ArgumentNullException("valueToValidate");
            }

            // A non-flags value is valid only if it equals a named member. For example, 3 with
            // members 1 and 2 is rejected unless the enum has the FlagsAttribute.
            if (IsFlaggedEnum(valueToValidate.GetType()))
            {
                return IsValidFlaggedEnum(valueToValidate);
            }
            else
            {
                if (Enum.GetName(valueToValidate.GetType(), valueToValidate) == null)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Returns a new list holding all entries of the passed list, trimmed.
        /// </summary>
        /// <param name="stringList"></param>
        /// <returns></returns>
        private static List<string> TrimAll(List<string> stringList)
        {
            List<string> result = new List<string>();

            foreach (string item in stringList)
            {
                result.Add(item.Trim());
            }

            return result;
        }

        /// <summary>
        /// Attempts to convert an enum declared as having System.FlagsAttribute into an enumerator.
        /// </summary>
        /// <param name="enumType">Type of the enum.</param>
        /// <param name="enumCsvList">The enum CSV list.</param>
        /// <param name="enumerator">The enumerator.</param>
        /// <returns>True if all fields are recognized, False otherwise.</returns>
        /// <exception cref="System.ArgumentNullException">enumType</exception>
        /// <exception cref="System.ArgumentOutOfRangeException">
        /// enumType -> Input parameter 'enumType' does not represent an enum.
        /// or
        /// enumCsvList -> Multiple values in 'enumCSVList' requires that enumType has the FlagsAttribute.
        /// </exception>
        public static bool TryParseEnum(Type enumType, string enumCsvList, out Enum enumerator)
        {
            if (enumType == null)
            {
                throw new ArgumentNullException("enumType");
            }

            if (!enumType.IsEnum)
            {
                throw new ArgumentOutOfRangeException("enumType", "Input parameter 'enumType' does not represent an enum.");
            }

            // Null or empty input yields false with a null enumerator, not an exception.
            if (enumCsvList == null || enumCsvList.Length == 0)
            {
                enumerator = null;
                return false;
            }


            List<string> validEnums = new List<string>(Enum.GetNames(enumType));

            // Example: " Read, Write " becomes ["Read", "Write"]. An empty segment, as in
            // "Read,,Write", is not a member name and makes the parse fail.
            List<String> validateList = new List<string>(enumCsvList.Split(','));
            validateList = TrimAll(validateList);

            // Several values on a non-flags enum is a caller error, so this throws instead of
            // returning false.
            if (validateList.Count > 1 && !IsFlaggedEnum(enumType))
            {
                throw new ArgumentOutOfRangeException("enumCsvList", "Multiple values in 'enumCSVList' requires that enumType has the FlagsAttribute.");
            }

            foreach (string item in validateList)
            {
                // Names match case-insensitively. Numeric strings are not accepted here, even
                // though Enum.Parse would take them.
                if (!validEnums.Contains(item, StringComparer.OrdinalIgnoreCase))
                {
                    enumerator = null;
                    return false;
                }
            }

            // For a flags enum, Enum.Parse combines the listed names with bitwise OR.
            enumerator = (Enum)Enum.Parse(enumType, String.Join(", ", validateList.ToArray()), true);
            return true;
        }

        /// <summary>
        /// Returns true if the specified enum type has the passed value declared
        /// </summary>
        /// <param name="enumType">Type of the enum.</param>
        /// <param name="value">The value.</param>
        /// <returns>True if value found. False otherwise.</returns>
        /// <exception cref="System.ArgumentNullException">enumType</exception>
        /// <exception cref="System.ArgumentOutOfRangeException">enumType -> Input parameter 'enumType' does not represent an enum.</exception>
        public static bool IsDefined(Type enumType, string value)
        {
            if (enumType == null)
            {
                throw new ArgumentNullException("enumType");
            }

            if (!enumType.IsEnum)
            {
                throw new ArgumentOutOfRangeException("enumType", "Input parameter 'enumType' does not represent an enum.");
            }

            List<string> validEnums = new List<string>(Enum.GetNames(enumType));
            // Case-insensitive name match; a null value returns false.
            if (validEnums.Contains(value, StringComparer.OrdinalIgnoreCase))
            {
                return true;
            }
            else
            {
                return false;
            }
        }
    }
}
