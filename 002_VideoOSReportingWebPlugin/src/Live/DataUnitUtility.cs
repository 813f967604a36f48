using System;

namespace VideoOS.Reporting.Web.Plugin.Live
{
    /// <summary>
    /// Encapsulate information about units for showing and hiding complicated calculations
    /// </summary>
    public static class DataUnitUtility
    {
        /// <summary>
        /// Gets the unit relevant for the value specified
        /// </summary>
        /// <param name="value">The value to interpret.</param>
        /// <param name="units">The units to apply on the value.</param>
        /// <param name="maxValue">The maximum value to be shown in the unit.</param>
        /// <param name="factor">The factor to divide the value to increase the unit by one step.</param>
        public static Tuple<float, Unit> GetCalculatedUnit(float value, Unit[] units, float maxValue, float factor)
        {
            // The value is divided by factor until it is at most maxValue or the last unit is
            // reached, so values beyond the largest unit stay large, e.g. 3000 with maxValue 1024
            // and factor 1024 gives about 2.93 in the second unit.
            if (units == null)
                throw new ArgumentNullException("units");
            // An empty units array makes the indexing below throw IndexOutOfRangeException.
            int unitsIndex = 0;
            while (value > maxValue && unitsIndex < (units.Length - 1))
            {
                value = value / factor;
                unitsIndex++;
            }
            return new Tuple<float, Unit>(value, units[unitsIndex]);
        }

        /// <summary>
        /// Gets the calculated unit.
        /// </summary>
        /// <param name="value">The value to interpret.</param>
        /// <param name="units">The units to apply on the value.</param>
        /// <param name="maxValue">The maximum value to be shown in the unit.</param>
        /// <param name="factor">The factor to divide the value to increase the unit by one step.</param>
        public static Tuple<float, Unit> GetCalculatedUnit(long value, Unit[] units, long maxValue, long factor)
        {
            if (units == null)
                throw new ArgumentNullException("units");
            int unitsIndex = 0;
            // Decimal keeps the division exact before the final conversion to float.
            Decimal valueAsDecimal = new Decimal(value);
            while (valueAsDecimal > maxValue && unitsIndex < (units.Length - 1))
            {
                valueAsDecimal = valueAsDecimal / factor;
                unitsIndex++;
            }
            return new Tuple<float, Unit>((float)valueAsDecimal, units[unitsIndex]);
        }

        /// <summary>
        /// Gets the calculated unit.
        /// </summary>
        /// <param name="value">The value to interpret.</param>
        /// <param name="units">The units to apply on the value.</param>
        /// <param name="maxValue">The maximum value to be shown in the unit.</param>
        /// <param name="factor">The factor to divide the value to increase the unit by one step.</param>
        public static Tuple<float, Unit> GetCalculatedUnit(ulong value, Unit[] units, float maxValue, ulong factor)
        {
            if (units == null)
                throw new ArgumentNullException("units");
            int unitsIndex = 0;
            // Decimal keeps the fraction, e.g. 1536 with factor 1024 gives 1.5.
            Decimal valueAsDecimal = new Decimal(value);
            while (valueAsDecimal > new Decimal(maxValue) && unitsIndex < (units.Length - 1))
            {
                valueAsDecimal = valueAsDecimal / factor;
                unitsIndex++;
            }
            return new Tuple<float, Unit>((float)valueAsDecimal, units[unitsIndex]);
        }

        /// <summary>
        /// Gets the calculated unit.
        /// </summary>
        /// <param name="value">The value to interpret.</param>
        /// <param name="units">The units to apply on the value.</param>
        /// <param name="maxValue">The maximum value to be shown in the unit.</param>
        /// <param name="factor">The factor to divide the value to increase the unit by one step.</param>
        public static Tuple<float, Unit> GetCalculatedUnit(double value, Unit[] units, float maxValue, double factor)
        {
            if (units == null)
                throw new ArgumentNullException("units");
            int unitsIndex = 0;
            while (value > maxValue && unitsIndex < (units.Length - 1))
            {
                value = value / factor;
                unitsIndex++;
            }
            return new Tuple<float, Unit>((float)value, units[unitsIndex]);
        }

    }
}
