/*
 * Checks the enum and string helpers through their results: descriptions read back to enum values,
 * an unknown description falling back to the enum's declared default, negative zeros losing their
 * sign, version 4 values read with a default, and an application name taking an overriding brand.
 */
using QuameTix.JalvirixUtils;
using QuameTix.Protocols.MBUS;
using Xunit;

namespace QuameTix.Tests
{
    public class EnumsUtilsTests
    {
        [Fact]
        public void Descriptions_AreReadBackToTheirValues()
        {
            Assert.Equal("m3/h", MbusUnits.M3_H.GetDescriptionFromEnumValue());
            Assert.Equal(MbusUnits.M3_H, EnumsUtils.GetEnumValueFromDescription<MbusUnits>("m3/h"));
            Assert.Equal("-", EnumsUtils.GetDescriptions<MbusUnits>()[0]);
        }

        [Fact]
        public void UnknownDescription_GivesTheDefaultValueTheEnumNames()
        {
            // The enum's runtime default (0) is S; its [DefaultValue] is NOT_SET.
            Assert.Equal(MbusUnits.NOT_SET, EnumsUtils.GetEnumValueFromDescription<MbusUnits>("furlongs"));
        }

        [Fact]
        public void RemoveNegativeSignFromZero_KeepsTheSignOfANonZeroValue()
        {
            Assert.Equal("0", CommonUtils.RemoveNegativeSignFromZero("-0"));
            // A -0 among dot-separated parts, at the end or at the start, is expected to lose its
            // minus too.
            Assert.Equal("1.1.0", CommonUtils.RemoveNegativeSignFromZero("1.1.-0"));
            Assert.Equal("0.1.1", CommonUtils.RemoveNegativeSignFromZero("-0.1.1"));
            // Neither -0.5 nor -05 is a bare zero, and in 1E-05 the minus belongs to the exponent,
            // so all three keep their sign.
            Assert.Equal("-0.5", CommonUtils.RemoveNegativeSignFromZero("-0.5"));
            Assert.Equal("-05", CommonUtils.RemoveNegativeSignFromZero("-05"));
            Assert.Equal("1E-05", CommonUtils.RemoveNegativeSignFromZero("1E-05"));
        }

        [Fact]
        public void ExtractV4ValueWitDefault_GivesTheDefaultForAMissingValue()
        {
            Assert.Equal("110", V4Utils.ExtractV4ValueWitDefault(true, "FR(110)", "-1"));
            // With no value in parentheses, as in ON, or with the flag false and no text, the
            // default -1 comes back.
            Assert.Equal("-1", V4Utils.ExtractV4ValueWitDefault(true, "ON", "-1"));
            Assert.Equal("-1", V4Utils.ExtractV4ValueWitDefault(false, null, "-1"));
        }

        [Fact]
        public void AppIdName_TakesTheOverridingBrand()
        {
            // Given CAR, the name's MD prefix is replaced by CAR; without a brand the name stays
            // as it is.
            Assert.Equal("CAR_AC_KNX", AppId.MD_AC_KNX.GetDescriptionFromEnumValue(false, "CAR"));
            Assert.Equal("MD_AC_KNX", AppId.MD_AC_KNX.GetDescriptionFromEnumValue(false));
        }
    }
}
