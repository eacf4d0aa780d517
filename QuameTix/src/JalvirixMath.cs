/*
 * Converts numeric values between raw and engineering forms. ApplyOperation picks a range rescale,
 * a power-of-ten arithmetic transform or a bitwise mask according to the conversion type, and each
 * can run forward or inverted so one parameter set converts both ways. Standalone helpers add
 * comparison filters, lookups through a multistate map, a logarithmic fan-speed curve, step
 * rounding and a least-squares line fit. The methods share no state. The ref validity flag is only
 * ever set to false, never to true, so on success it keeps whatever value the caller passed in.
 */
using System;
using System.Linq;

using QuameTix.Enums;
using QuameTix.Protocols.BAC;

namespace QuameTix
{
    /// <summary>
    /// Manages the math operations needed for the protocol engine.
    /// </summary>
    public static class JalvirixMath
    {
        #region Public Methods

        /// <summary>
        /// Method containing a arithmetic operation with input value
        /// in the form:
        ///     X = Y * (10 ^ param1) * param2 + param3
        /// </summary>
        /// <param name="input">The input decimal value.</param>
        /// <param name="param1">Decimal position to shift.</param>
        /// <param name="param2">Multiplier.</param>
        /// <param name="param3">Offset.</param>
        /// <param name="isInverted">If the operation must be reverted or not.</param>
        /// <returns>The output value.</returns>
        public static decimal EvaluateArithmeticFunction(
            decimal input, decimal param1, decimal param2, decimal param3, bool isInverted)
        {
            decimal result;
            if (!isInverted)
            {
                var d1 = (double)param1;
                // Math.Pow works in double, so the shift is computed in double and then cast to
                // decimal; a shift beyond the decimal range throws OverflowException.
                var decimalShift = (decimal)Math.Pow(10, d1);
                // Example: input 3, param1 1, param2 2, param3 5 gives 3 * 10 * 2 + 5 = 65.
                result = (input * decimalShift * param2) + param3;
            }
            else
            {
                // The inverse computes (input - param3) / (10^param1 * param2), split into two
                // terms. With the example parameters, 65 gives 65 * 0.1 * 0.5 - 0.1 * 0.5 * 5 =
                // 3.25 - 0.25 = 3, which recovers the forward input.
                var d1 = (double)param1;
                var decimalShift = (decimal)Math.Pow(10, -d1);
                // A param2 of zero throws DivideByZeroException here, because decimal division
                // does not yield infinity.
                var fdx = 1 / param2;
                var offsetShift = decimalShift * fdx * param3;

                result = (input * decimalShift * fdx) - offsetShift;
            }

            return result;
        }

        /// <summary>
        /// Method to evaluate a scale function of a value.
        /// </summary>
        /// <param name="input">The input value.</param>
        /// <param name="minIn">Minimum input expected.</param>
        /// <param name="maxIn">Maximum input expected.</param>
        /// <param name="minOut">Minimum output expected.</param>
        /// <param name="maxOut">Maximum output expected.</param>
        /// <param name="validResult">Returns if the operation can return a valid result.</param>
        /// <param name="isInverted">If the operation must be reverted or not.</param>
        /// <returns>The output value.</returns>
        public static decimal EvaluateScaleFunction(decimal input, decimal minIn, decimal maxIn, decimal minOut,
            decimal maxOut, ref bool validResult, bool isInverted = false)
        {
            decimal result;

            // Inverting swaps the input range with the output range, so the same mapping runs
            // backwards without a separate formula.
            if (isInverted)
            {
                var min = minIn;
                var max = maxIn;

                minIn = minOut;
                maxIn = maxOut;
                minOut = min;
                maxOut = max;
            }

            // The input is clamped into the input range first, so the result never leaves the
            // output range. For example, 150 in a 0..100 range is treated as 100.
            if (input < minIn)
            {
                input = minIn;
            }
            else if (input > maxIn)
            {
                input = maxIn;
            }

            if (minOut < maxOut)
            {
                // Example: range 0..100 mapped to 4..20 with input 50 gives 4 + 50 * 16 / 100 =
                // 12. Inverted, 12 gives 0 + 8 * 100 / 16 = 50. If minIn equals maxIn, the decimal
                // division throws DivideByZeroException.
                result = minOut + (((input - minIn) * (maxOut - minOut)) / (maxIn - minIn));
            }
            else if (minOut > maxOut)
            {
                // A descending output range counts down from minOut. For example, 0..100 mapped to
                // 20..4 with input 50 gives 20 - 8 = 12.
                result = minOut - (((input - minIn) * (minOut - maxOut)) / (maxIn - minIn));
            }
            else
            {
                // An output range of zero width yields -1 for every input and leaves validResult
                // unchanged.
                result = -1;
            }

            return result;
        }

        /// <summary>
        /// Method to apply the conversion given the value and set of parameters of the conversion function.
        /// </summary>
        /// <param name="inValue">The input value to apply the conversion.</param>
        /// <param name="opConversion">The set of parameters used for the conversion.</param>
        /// <param name="validResult">Returns if the operation can return a valid result.</param>
        /// <param name="isInverted">If the operation must be reverted or not.</param>
        /// <returns>The output value.</returns>
        public static decimal ApplyOperation(
            decimal inValue, Conversion opConversion, ref bool validResult, bool isInverted)
        {
            decimal result;

            // Any conversion type other than SCALE or ARITH falls through to the bitwise function.
            // Only SCALE reads Param4, and only SCALE receives validResult.
            switch (opConversion.Type)
            {
                case ConversionType.SCALE:
                    result = EvaluateScaleFunction(inValue, (decimal)opConversion.Param1, (decimal)opConversion.Param2,
                        (decimal)opConversion.Param3, (decimal)opConversion.Param4, ref validResult, isInverted);
                    break;
                case ConversionType.ARITH:
                    result = EvaluateArithmeticFunction(
                        inValue, (decimal)opConversion.Param1, (decimal)opConversion.Param2, (decimal)opConversion.Param3, isInverted);
                    break;
                default:
                    result = EvaluateLogicalFunction(
                        inValue, (decimal)opConversion.Param1, (decimal)opConversion.Param2, (decimal)opConversion.Param3, isInverted);
                    break;
            }

            return result;
        }


        /// <summary>
        ///     Performs a linear regression from given x- & y-coordinates.
        /// </summary>
        /// <returns>True if the calculation was successful, false otherwise</returns>
        /// From https://downloads.esri.com/archydro/archydro/Tools/Hydrology_(Spatial_Analyst)/Stream_Power_Index.htm
        /// and https://en.wikipedia.org/wiki/Simple_linear_regression
        internal static bool LinearRegression(double[] xVals, double[] yVals, out double rSquared, out double yIntercept,
            out double slope)
        {
            // Arrays of different lengths cannot be paired, so all outputs are zeroed and false is
            // returned.
            if (xVals.Length != yVals.Length)
            {
                rSquared = 0;
                yIntercept = 0;
                slope = 0;

                return false;
            }

            // A single pass collects the five running sums that every later statistic is built
            // from.
            double sumOfX = 0;
            double sumOfY = 0;
            double sumOfXSq = 0;
            double sumOfYSq = 0;
            double sumCodeviates = 0;

            for (var i = 0; i < xVals.Length; i++)
            {
                double x = xVals[i];
                double y = yVals[i];
                sumCodeviates += x * y;
                sumOfX += x;
                sumOfY += y;
                sumOfXSq += x * x;
                sumOfYSq += y * y;
            }

            int count = xVals.Length;
            // ssX is the sum of squared deviations of x from its mean, computed as sum(x^2) - (sum
            // x)^2 / n.
            double ssX = sumOfXSq - (sumOfX * sumOfX / count);

            // sCo is the covariance numerator scaled by n. It is used only for r, while
            // sCoCentered, scaled by 1, feeds the slope.
            double sCo = count * sumCodeviates - (sumOfX * sumOfY);

            double rDenominatorSq =
                (count * sumOfXSq - sumOfX * sumOfX) *
                (count * sumOfYSq - sumOfY * sumOfY);
            double sCoCentered = sumCodeviates - (sumOfX * sumOfY / count);
            double meanX = sumOfX / count;
            double meanY = sumOfY / count;
            // Pearson r is n*Sxy - Sx*Sy divided by sqrt((n*Sxx - Sx^2)(n*Syy - Sy^2)).
            double dblR = sCo / Math.Sqrt(rDenominatorSq);

            rSquared = dblR * dblR;
            yIntercept = meanY - sCoCentered / ssX * meanX;
            // Example: x {1,2,3} and y {2,4,6} give ssX = 14 - 36/3 = 2 and sCoCentered = 28 -
            // 72/3 = 4, so the slope is 2 and the intercept is 4 - 2 * 2 = 0. sCo = 12 over sqrt(6
            // * 24) = 12 gives r = 1.
            slope = sCoCentered / ssX;

            // Empty arrays make count zero, so the means and ratios come out as 0/0, which is NaN,
            // and false is returned. rSquared is not part of this check.
            if (float.IsNaN((float)slope) || float.IsNaN((float)yIntercept))
            {
                return false;
            }

            return true;
        }

        private static decimal EvaluateLogicalFunction(decimal inValue, decimal param1, decimal param2, decimal param3,
            bool isInverted)
        {
            // The input is truncated by the cast, while Convert.ToInt32 rounds the parameters to
            // the nearest integer, with midpoints going to even. For example, 2.7 becomes 2 here
            // but 3 as a parameter.
            var d0 = (int)inValue;
            var d1 = Convert.ToInt32(param1);
            var d2 = Convert.ToInt32(param2);
            var d3 = Convert.ToInt32(param3);

            // The steps run as OR, then AND, then XOR, each skipped for its neutral value.
            // Example: input 5 OR 2 is 7, AND 6 is 6, XOR 1 is 7.
            if (d1 != 0)
                d0 |= d1;
            // A mask of -1 has every bit set, so its complement is zero and the AND step is
            // skipped as a no-op.
            if (~d2 != 0)
                d0 &= d2;
            if (d3 != 0)
                d0 ^= d3;

            return d0;
        }

        public static decimal ApplyFilter(
            decimal inValue, float param1, float param2, float param3, float param4, ref bool isValidResult)
        {
            double value = (double)inValue;
            var condition = (int)param2; // Equal, notEqual, lessThan,..., etc.  0, 1, 2, 3,..., etc.
            var output = (int)param1; // 1 state or original value. 0, 1, 2
            double result = 0;

            // param2 selects the comparison and param1 selects the output mode. Mode 0 yields 1 or
            // 0, mode 1 passes the value or clears isValidResult, and mode 2 passes the value or
            // substitutes a bound.
            switch (condition)
            {
                // equal to
                case 0:
                    {
                        switch (output)
                        {
                            case 0:
                                if (value == param3)
                                    result = 1;
                                else
                                    result = 0;
                                break;
                            // On a failed match the result stays 0 and the flag is cleared, so
                            // callers must check the flag to tell a rejected value from a real 0.
                            case 1:
                                if (value == param3)
                                    result = value;
                                else
                                    isValidResult = false;
                                break;
                            case 2:
                                if (value == param3)
                                    result = value;
                                else
                                    result = param3;
                                break;
                        }

                        break;
                    }
                // not equal to
                case 1:
                    {
                        switch (output)
                        {
                            case 0:
                                if (value != param3)
                                    result = 1;
                                else
                                    result = 0;
                                break;
                            case 1:
                                if (value != param3)
                                    result = value;
                                else
                                    isValidResult = false;
                                break;
                            case 2:
                                if (value != param3)
                                    result = value;
                                else
                                    result = param3;
                                break;
                        }

                        break;
                    }
                // lesser than
                case 2:
                    {
                        switch (output)
                        {
                            case 0:
                                // Less-than compares against param4, while equal, not-equal and
                                // greater-than compare against param3.
                                if (value < param4)
                                    result = 1;
                                else
                                    result = 0;
                                break;
                            case 1:
                                if (value < param4)
                                    result = value;
                                else
                                    isValidResult = false;
                                break;
                            case 2:
                                if (value < param4)
                                    result = value;
                                else
                                    result = param4;
                                break;
                        }

                        break;
                    }
                // greater than
                case 3:
                    {
                        switch (output)
                        {
                            case 0:
                                if (value > param3)
                                    result = 1;
                                else
                                    result = 0;
                                break;
                            case 1:
                                if (value > param3)
                                    result = value;
                                else
                                    isValidResult = false;
                                break;
                            case 2:
                                if (value > param3)
                                    result = value;
                                else
                                    result = param3;
                                break;
                        }

                        break;
                    }
                // inside range
                case 4:
                    {
                        switch (output)
                        {
                            case 0:
                                if (param3 <= value && value <= param4)
                                    result = 1;
                                else
                                    result = 0;
                                break;
                            case 1:
                                if (param3 <= value && value <= param4)
                                    result = value;
                                else
                                    isValidResult = false;
                                break;
                            case 2:
                                if (param3 <= value && value <= param4)
                                    result = value;
                                else
                                {
                                    // Mode 2 clamps an out-of-range value to the nearer bound. For
                                    // example, with range 10..20, 5 gives 10 and 25 gives 20.
                                    if (value < param3)
                                        result = param3;
                                    else
                                        result = param4;
                                }

                                break;
                        }

                        break;
                    }
                // outside range
                case 5:
                    {
                        switch (output)
                        {
                            case 0:
                                if (value < param3 || param4 < value)
                                    result = 1;
                                else
                                    result = 0;
                                break;
                            case 1:
                                if (value < param3 || param4 < value)
                                    result = value;
                                else
                                    isValidResult = false;
                                break;
                            case 2:
                                // A value inside the excluded range is replaced by param3, the
                                // lower bound, whichever side it is nearer.
                                if (value < param3 || param4 < value)
                                    result = value;
                                else
                                    result = param3;
                                break;
                        }

                        break;
                    }
            }

            // An unknown condition or output code leaves the result at 0 without clearing the
            // flag.
            return (decimal)result;
        }

        public static decimal ApplyMAP(decimal inValue, BACnetMAPState map, ref bool isValidResult)
        {
            // Conversion of multistates could be only between integer values.
            if (inValue % decimal.One != 0)
            {
                isValidResult = false;
                return decimal.Zero;
            }

            // Zero and negative states are rejected because states are numbered from 1.
            var state = (int)inValue;
            var result = 0;
            if (state <= 0)
            {
                isValidResult = false;
                return decimal.Zero;
            }

            // States above ElementsCount are rejected before indexing.
            if (map.ElementsCount < state)
            {
                isValidResult = false;
                return decimal.Zero;
            }

            // States are 1-based and Values is 0-based, so state 2 reads Values[1].
            result = map.Values[state - 1];

            return result;
        }

        public static decimal ApplyMAPInverted(decimal inValue, BACnetMAPState map, ref bool isValidResult)
        {
            // Conversion of multistates could be only between integer values.
            if (inValue % decimal.One != 0)
            {
                isValidResult = false;
                return decimal.Zero;
            }

            var state = (int)inValue;

            // The linear search returns the 1-based position of the first matching value, so with
            // duplicate values the lowest state wins.
            for (var i = 0; i < map.ElementsCount; i++)
            {
                if (map.Values[i] == state)
                    return (i + 1);
            }

            // An unmatched value returns DefaultState without clearing the flag, unlike the
            // forward lookup.
            return map.DefaultState;
        }

        /// <summary>
        /// Apply a function to logarithmically scale the fan speed between a percentage (0-100)
        /// and a level (0-254, 255 kept as is).
        /// The forward conversion follows y = 85.3333 + 84.3333 * log10(x).
        /// </summary>
        /// <param name="input">The value to convert.</param>
        /// <param name="minIn">Not used.</param>
        /// <param name="maxIn">Not used.</param>
        /// <param name="minOut">Not used.</param>
        /// <param name="maxOut">Not used.</param>
        /// <param name="validResult">Not used.</param>
        /// <param name="isInverted">If the conversion goes from the level back to the percentage.</param>
        /// <returns>The converted value.</returns>
        public static double ApplyLogarithmicScale(decimal input, decimal minIn, decimal maxIn, decimal minOut,
            decimal maxOut, ref bool validResult, bool isInverted)
        {
            double result;

            if (isInverted)
            {
                // Level 0 maps to 0% and levels of 254 or more saturate to 100%.
                if (input == decimal.Zero)
                    return 0;
                if (input >= 254)
                    return 100;

                // The result is not rounded. Example: level 85 gives 10^(84/84.333333 - 1), which
                // is about 0.991.
                result = Math.Pow(10, (((double)input - 1) / 84.333333) - 1);
            }
            else
            {
                // 255 is passed through unchanged, and any value from 100 upward, including values
                // above 255, becomes 254.
                if (input == 255)
                    result = 255;
                else if (input >= 100)
                    result = 254;
                else if (input == 0)
                    result = 0;
                else
                {
                    // Example: 50% gives 85.3333 + 84.3333 * 1.69897, about 228.61, which rounds
                    // to 229. A negative input makes Log10 return NaN, and casting NaN to decimal
                    // throws OverflowException.
                    input = (decimal)(85.3333 + 84.3333 * Math.Log10((double)input));
                    result = (double)Math.Round(input);
                }
            }

            return result;
        }

        ///<summary>
        /// Simple rouding off function.
        /// </summary>
        /// <param name="rawNumber">Number to be rounded off.</param>
        /// <param name="roundToNearest">Number to round up to.</param>
        /// <returns>The rounded off decimal.</returns>
        public static decimal RoundOff(decimal rawNumber, decimal roundToNearest)
        {
            var rTo = Convert.ToDecimal(roundToNearest);
            // The raw number is divided into steps, rounded with midpoints going to even, and then
            // multiplied back. Example: 7.3 with step 0.5 gives 14.6, rounded to 15, then 7.5.
            // 1.25 gives 2.5, rounded to 2, then 1.0. A zero step throws DivideByZeroException.
            return Math.Round(Convert.ToDecimal(rawNumber) / Convert.ToDecimal(roundToNearest)) * rTo;
        }

        #endregion Public Methods
    }
}
