/*
 * Builds an ordered list of four connection checks as HwTest objects, each with a short code and a
 * description text read from the resources. The constructor creates all four checks and then adds
 * them to the list.
 */
using System.Collections.Generic;

namespace QuameTix.Protocols.I4B.Internal
{
    public class I4BConnectionTest
    {
        private HwTest TEST_DEFGATEWAY;
        private HwTest TEST_INTERNET;
        private HwTest TEST_BROKER;
        private HwTest TEST_CONNECTED;

        private List<HwTest> _allTests;

        /// <summary>
        /// Assigning this replaces the list, but the four private fields still refer to the
        /// original test objects.
        /// </summary>
        public List<HwTest> AllTests { get => _allTests; set => _allTests = value; }

        public I4BConnectionTest()
        {
            _allTests = new List<HwTest>();
            TEST_DEFGATEWAY = InitializeTest("DFGATEWAY", Protocols.I4B.Internal.Resources.test_gateway);
            TEST_INTERNET = InitializeTest("INTERNET", Protocols.I4B.Internal.Resources.test_internet);
            TEST_BROKER = InitializeTest("BROKER", Protocols.I4B.Internal.Resources.test_broker);
            TEST_CONNECTED = InitializeTest("CONNECTED", Protocols.I4B.Internal.Resources.test_connected);

            // Enumerating AllTests follows the order of these Add calls: gateway, internet,
            // broker, connected.
            _allTests.Add(TEST_DEFGATEWAY);
            _allTests.Add(TEST_INTERNET);
            _allTests.Add(TEST_BROKER);
            _allTests.Add(TEST_CONNECTED);
        }

        private HwTest InitializeTest(string code, string description)
        {
            return new HwTest
            {
                Code = code,
                Description = description
            };
        }
    }
}
