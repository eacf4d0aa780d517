/*
 * Builds a fixed catalogue of hardware self-test descriptors, each pairing a short code with a
 * description string taken from the project resources, and exposes them as one list. The
 * constructor first creates every descriptor through InitializeTest and keeps each in its own
 * field, then appends the fields to _allTests in a second pass. The order of AllTests therefore
 * follows that second pass, not the order in which the fields are declared. Three descriptions are
 * format strings filled with the name of the external protocol given to the constructor.
 */
using QuameTix.Properties;
using System.Collections.Generic;

namespace QuameTix
{
    public class JalvirixHwTest
    {

        /// <summary>
        /// Each field holds one descriptor. Within this class, only the constructor reads these
        /// fields, and callers reach the descriptors through AllTests.
        /// </summary>
        private HwTest TEST_RTC;
        private HwTest TEST_BATTERY;
        private HwTest TEST_POWER;
        private HwTest TEST_TEMP;
        private HwTest TEST_RAM;
        private HwTest TEST_XRAM;
        private HwTest TEST_XFLASH;
        private HwTest TEST_I2C;
        private HwTest TEST_ETH;
        private HwTest TEST_BACRS485;
        private HwTest TEST_BACRS232;
        private HwTest TEST_MBSRS485;
        private HwTest TEST_MBSRS232;
        private HwTest TEST_MBMRS485;
        private HwTest TEST_MBMRS232;
        private HwTest TEST_MBUSUFO;
        private HwTest TEST_MBUSRS485;
        private HwTest TEST_MBUSRS232;
        private HwTest TEST_DALIUFOA;
        private HwTest TEST_DALIUFOB;
        private HwTest TEST_SMRS485;
        private HwTest TEST_SMRS232;
        private HwTest TEST_HBSUFO;
        private HwTest TEST_PAACUFOA;
        private HwTest TEST_PAACUFOB;
        private HwTest TEST_KNXSAVEPIN;
        private HwTest TEST_KNXTPUART;
        private HwTest TEST_LONUFO;
        private HwTest TEST_ASCIIRS232;
        private HwTest TEST_ASCIIRS485;
        private HwTest TEST_FJUFO;
        private HwTest TEST_LONNEURONID;
        private HwTest TEST_LONECHO;
        private HwTest TEST_USB;
        private HwTest TEST_MBRRS485;
        private HwTest TEST_LGRS485;
        private HwTest TEST_ABCC;
        private HwTest TEST_MBM1RS485;
        private HwTest TEST_MBM1RS232;
        private HwTest TEST_MBUSEMBED;
        private HwTest TEST_MHIUFO;
        private HwTest TEST_HBS;
        private HwTest TEST_MDRS485;
        private HwTest TEST_MDRS485A;

        /// <summary>
        /// The field is readonly, so the list reference never changes, but the list itself stays
        /// mutable. AllTests hands out this same instance, so any add or remove done through it
        /// changes the catalogue for every holder of this object.
        /// </summary>
        private readonly List<HwTest> _allTests;
        public List<HwTest> AllTests => _allTests;

        /// <summary>
        /// Of the two arguments, only _externalProt is used here, and only to fill the three
        /// formatted descriptions below.
        /// </summary>
        public JalvirixHwTest(Internal_Protocol internalProt, External_Protocol _externalProt)
        {
            // The list is created before the descriptors so that the Add calls below have a
            // target. Every Add runs after all fields are assigned, so the list never holds an
            // unassigned, null field.
            _allTests = new List<HwTest>();

            TEST_RTC = InitializeTest("RTC", Resources.test_rtc, null);
            TEST_BATTERY = InitializeTest("BATTERY", Resources.test_battery, null);
            TEST_POWER = InitializeTest("POWER", Resources.test_power, null);
            TEST_TEMP = InitializeTest("TEMP", Resources.test_temp, null);
            TEST_RAM = InitializeTest("RAM", Resources.test_ram, null);
            TEST_XRAM = InitializeTest("XRAM", Resources.test_xram, null);
            TEST_XFLASH = InitializeTest("XFLASH", Resources.test_xflash, null);
            TEST_I2C = InitializeTest("I2C", Resources.test_i2c, null);
            TEST_ETH = InitializeTest("ETH", Resources.test_ethernet, null);
            TEST_BACRS485 = InitializeTest("BACRS485", Resources.test_bacrs485, null);
            TEST_BACRS232 = InitializeTest("BACRS232", Resources.test_bacrs232, null);
            TEST_MBMRS485 = InitializeTest("MBMRS485", Resources.test_mbmrs485, null);
            TEST_MBMRS232 = InitializeTest("MBMRS232", Resources.test_mbmrs232, null);
            TEST_MBUSUFO = InitializeTest("MBUSUFO", Resources.test_mbusufo, null);
            TEST_MBUSRS485 = InitializeTest("MBUSRS485", Resources.test_mbusrs485, null);
            TEST_MBUSRS232 = InitializeTest("MBUSRS232", Resources.test_mbus232, null);
            TEST_KNXSAVEPIN = InitializeTest("KNXSAVEPIN", Resources.test_knxsavepin, null);
            TEST_KNXTPUART = InitializeTest("KNXTPUART", Resources.test_knxtpuart, null);
            TEST_LONUFO = InitializeTest("LONUFO", Resources.test_lonufo, null);
            TEST_MBSRS485 = InitializeTest("MBSRS485", Resources.test_mbmrs485, null);
            TEST_MBSRS232 = InitializeTest("MBSRS232", Resources.test_mbmrs232, null);
            TEST_SMRS485 = InitializeTest("SMRS485", Resources.test_smrs485, null);
            TEST_SMRS232 = InitializeTest("SMRS232", Resources.test_smrs232, null);
            TEST_DALIUFOA = InitializeTest("DALIUFOA", Resources.test_daliUFOA, null);
            TEST_DALIUFOB = InitializeTest("DALIUFOB", Resources.test_daliUFOB, null);
            // string.Format puts the protocol name returned by GetProtocolName into the resource's
            // placeholder, so the text shown depends on which external protocol was passed in. A
            // placeholder index above zero in the resource would make string.Format throw a
            // FormatException, because only one argument is supplied.
            TEST_HBSUFO = InitializeTest("HBSUFO", string.Format(Resources.test_hisenseUFOA, JalvirixUtils.ProtocolUtils.GetProtocolName(_externalProt)), null);
            TEST_ASCIIRS232 = InitializeTest("ASCIIRS232", Resources.test_ascii232, null);
            TEST_ASCIIRS485 = InitializeTest("ASCIIRS485", Resources.test_ascii485, null);
            TEST_FJUFO = InitializeTest("FJUFO", Resources.test_fjUFO, null);
            TEST_LONNEURONID = InitializeTest("LONNEURONID", Resources.test_lonNeuronID, null);
            TEST_LONECHO = InitializeTest("LONECHO", Resources.test_lonEcho, null);
            TEST_USB = InitializeTest("USB", Resources.test_usbStatus, null);
            // This uses the same format resource and protocol name as HBSUFO, so the two
            // descriptors differ only in their Code and in being separate objects.
            TEST_PAACUFOA = InitializeTest("HBSUFOA", string.Format(Resources.test_hisenseUFOA, JalvirixUtils.ProtocolUtils.GetProtocolName(_externalProt)), null);
            // This is built the same way as the entry above but from the UFOB format resource, so
            // it also carries the external protocol name.
            TEST_PAACUFOB = InitializeTest("HBSUFOB", string.Format(Resources.test_hisenseUFOB, JalvirixUtils.ProtocolUtils.GetProtocolName(_externalProt)), null);
            TEST_MBRRS485 = InitializeTest("MBRRS485", Resources.test_mbrrs485, null);
            TEST_LGRS485 = InitializeTest("LGRS485", Resources.test_lgrs485, null);
            TEST_ABCC = InitializeTest("ABCC", Resources.test_abcc, null);
            TEST_MBM1RS485 = InitializeTest("MBM1RS485", Resources.test_mbm1rs485, null);
            TEST_MBM1RS232 = InitializeTest("MBM1RS232", Resources.test_mbm1rs232, null);
            TEST_MBUSEMBED = InitializeTest("MBUSEMBED", Resources.test_mbusembed, null);
            TEST_MHIUFO = InitializeTest("MHACUFO", Resources.test_mhiufo, null);
            TEST_HBS = InitializeTest("HBS", Resources.test_hbs, null);
            TEST_MDRS485 = InitializeTest("MDRS485", Resources.test_rs485, null);
            TEST_MDRS485A = InitializeTest("MDRS485A", Resources.test_rs485, null);

            // The position in the list comes from this sequence. RTC is index 0 and BATTERY index
            // 1, MBMRS485 lands at index 11 while MBSRS485 lands at index 19, and MDRS485A is last
            // at index 43 of the 44 entries. Reordering these lines reorders AllTests for every
            // consumer.
            _allTests.Add(TEST_RTC);
            _allTests.Add(TEST_BATTERY);
            _allTests.Add(TEST_POWER);
            _allTests.Add(TEST_TEMP);
            _allTests.Add(TEST_RAM);
            _allTests.Add(TEST_XRAM);
            _allTests.Add(TEST_XFLASH);
            _allTests.Add(TEST_I2C);
            _allTests.Add(TEST_ETH);
            _allTests.Add(TEST_BACRS485);
            _allTests.Add(TEST_BACRS232);
            _allTests.Add(TEST_MBMRS485);
            _allTests.Add(TEST_MBMRS232);
            _allTests.Add(TEST_MBUSUFO);
            _allTests.Add(TEST_MBUSRS485);
            _allTests.Add(TEST_MBUSRS232);
            _allTests.Add(TEST_KNXSAVEPIN);
            _allTests.Add(TEST_KNXTPUART);
            _allTests.Add(TEST_LONUFO);
            _allTests.Add(TEST_MBSRS485);
            _allTests.Add(TEST_MBSRS232);
            _allTests.Add(TEST_SMRS485);
            _allTests.Add(TEST_SMRS232);
            _allTests.Add(TEST_DALIUFOA);
            _allTests.Add(TEST_DALIUFOB);
            _allTests.Add(TEST_HBSUFO);
            _allTests.Add(TEST_ASCIIRS232);
            _allTests.Add(TEST_ASCIIRS485);
            _allTests.Add(TEST_FJUFO);
            _allTests.Add(TEST_LONNEURONID);
            _allTests.Add(TEST_LONECHO);
            _allTests.Add(TEST_USB);
            _allTests.Add(TEST_PAACUFOA);
            _allTests.Add(TEST_PAACUFOB);
            _allTests.Add(TEST_MBRRS485);
            _allTests.Add(TEST_LGRS485);
            _allTests.Add(TEST_ABCC);
            _allTests.Add(TEST_MBM1RS485);
            _allTests.Add(TEST_MBM1RS232);
            _allTests.Add(TEST_MBUSEMBED);
            _allTests.Add(TEST_MHIUFO);
            _allTests.Add(TEST_HBS);
            _allTests.Add(TEST_MDRS485);
            _allTests.Add(TEST_MDRS485A);
        }
        /// <summary>
        /// InitializeTest sets only Code and Description through an object initializer, so every
        /// other HwTest member keeps whatever default HwTest gives it. Each call returns a new
        /// instance, so descriptors with equal descriptions, such as MDRS485 and MDRS485A, are
        /// still distinct objects in the list.
        /// </summary>
        private HwTest InitializeTest(string code, string description, string[] args)
        {
            return new HwTest()
            {
                Code = code,
                Description = description
            };
        }
    }
}
