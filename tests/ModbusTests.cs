using QuameTix.Enums;
using QuameTix.Protocols.MBUS.External;
using Xunit;

namespace QuameTix.Tests
{
    public class ModbusTests
    {
        [Fact]
        public void MbusRegister_ScaleBecomesArithmeticConversion()
        {
            var register = new MbusRegister { Scale = "3" };
            Conversion conversion = register.GetConversion();
            Assert.Equal(ConversionType.ARITH, conversion.Type);
            Assert.Equal(3f, conversion.Param1);
            Assert.Equal(1f, conversion.Param2);

            // An offset given by the caller is added to the scale.
            Assert.Equal(5f, register.GetConversion(2, 1).Param1);
        }

        [Fact]
        public void MbusRegister_NoScaleOrNeutralScaleGivesNoConversion()
        {
            Assert.Null(new MbusRegister { Scale = "-" }.GetConversion());
            Assert.Null(new MbusRegister { Scale = "0" }.GetConversion());
            // A zero scale still needs a conversion when the caller asks for a factor.
            Assert.NotNull(new MbusRegister { Scale = "0" }.GetConversion(0, 2));
        }
    }
}
