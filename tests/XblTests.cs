/*
 * Builds element trees of the XBL format and checks that XBLParser writes them and reads them
 * back. The byte layout and the strings are checked byte for byte. An image is an 8-byte header
 * (body length, then CRC-32 of the body, both big-endian) followed by elements. Each element has a
 * tag word with flag bits, a big-endian length and its content. Each node is given its content
 * before the length-and-data update that belongs to it is called: per item for arrays, once at the
 * end for the root.
 */
using System.Collections.Generic;
using System.Linq;
using QuameTix.JalvirixUtils;
using Xunit;

namespace QuameTix.Tests
{
    public class XblTests
    {
        /// <summary>
        /// Root container 2 holds a 4-byte leaf, an array 3 of two items, each holding one 2-byte
        /// leaf, and container 7 holding leaf 68. The root's lengths are updated last, so they
        /// include every child already added.
        /// </summary>
        private static XblNode BuildTree()
        {
            var root = new XblNode(2, 0, null, true);
            root.Items.Add(new XblNode(1, 4, new byte[] { 192, 168, 0, 10 }, false));

            var array = new XblArray(3, 0, null, true, 2);
            for (int i = 0; i < 2; i++)
            {
                array.Items[i] = new List<XblElement> { new XblNode(1, 2, new byte[] { 0, (byte)(i + 1) }) };
                // Called after each item is filled, so the array's length and data take in that
                // item.
                XBLParser.UpdateArrayLenghtAndData(ref array, i);
            }
            root.Items.Add(array);

            var inner = new XblNode(7);
            inner.Items.Add(new XblNode(68, 1, new byte[] { 9 }));
            root.Items.Add(inner);

            XBLParser.UpdateNodeLenghtAndData(ref root);
            return root;
        }

        [Fact]
        public void NodeTree_GeneratesAndParsesBack()
        {
            // A second top-level leaf follows the tree, so the parser must also find where the
            // first element ends.
            Assert.True(XBLParser.generate(new List<XblElement> { BuildTree(), new XblNode(6, 1, new byte[] { 42 }) }, out byte[] xbl, out string message), message);

            List<XblElement> parsed = XBLParser.ExtractXBLInformation(xbl);

            Assert.Equal(2, parsed.Count);
            var root = (XblNode)parsed[0];
            Assert.Equal(new byte[] { 192, 168, 0, 10 }, root.Items[0].rawContent);
            var array = (XblArray)root.Items[1];
            Assert.Equal(2, array.Items.Length);
            Assert.Equal(new byte[] { 0, 2 }, array.Items[1][0].rawContent);
            Assert.Equal(68u, ((XblNode)root.Items[2]).Items[0].tagId);
            Assert.Equal(new byte[] { 42 }, parsed[1].rawContent);

            // Writing the parsed list must give the same bytes, so parsing keeps all the content
            // generate needs.
            Assert.True(XBLParser.generate(parsed, out byte[] again, out message));
            Assert.Equal(xbl, again);
        }

        [Fact]
        public void Layout_BigEndianTagWordAndLength_ContainerAndArrayFlags_ItemIds()
        {
            var node = new XblNode(5);
            node.Items.Add(new XblNode(6, 2, new byte[] { 0xAB, 0xCD }));
            var array = new XblArray(1, 0, null, true, 1);
            array.Items[0] = new List<XblElement>();
            XBLParser.UpdateArrayLenghtAndData(ref array, 0);
            node.Items.Add(array);

            XBLParser.generate(new List<XblElement> { node }, out byte[] xbl, out _);

            // Lengths nest: leaf 6 is 6+2=8 bytes, the array is 6+6=12, so container 5 holds 20
            // and the body is 6+20=26. The tag word's top bits mark a container (0x40) or an array
            // (0xC0). Each array item starts with its item id word and a length.
            Assert.Equal(new byte[]
            {
                0, 0, 0, 26,                      // image header: body length
                0xF0, 0x59, 0xE5, 0xCE,           // and the body's CRC-32
                0x40, 0x05, 0, 0, 0, 20,          // container 5, 20 bytes
                0x00, 0x06, 0, 0, 0, 2, 0xAB, 0xCD, // leaf 6
                0xC0, 0x01, 0, 0, 0, 6,           // array 1 of elements, 6 bytes
                0x00, 0x00, 0, 0, 0, 0            // item 0, empty
            }, xbl);
            // The array's own length is one empty item's 6-byte header.
            Assert.Equal(6u, array.len);
        }

        [Fact]
        public void Generate_FailsOnALeafWhoseLengthIsNotItsContent()
        {
            // Declares 4 bytes but carries 2, so generate refuses the leaf, gives no image and
            // names its tag in the message.
            var leaf = new XblNode(1, 4, new byte[] { 1, 2 });

            Assert.False(XBLParser.generate(new List<XblElement> { leaf }, out byte[] xbl, out string message));
            Assert.Null(xbl);
            Assert.Contains("tag 1", message);
        }

        [Fact]
        public void ExtractXBLInformation_GivesNullForCutOrDisorderedImages()
        {
            XBLParser.generate(new List<XblElement> { BuildTree() }, out byte[] xbl, out _);
            // Dropping the last byte leaves the body shorter than the header says.
            byte[] cut = new byte[xbl.Length - 1];
            System.Array.Copy(xbl, cut, cut.Length);
            Assert.Null(XBLParser.ExtractXBLInformation(cut));

            // An array whose only item says it is item 1.
            byte[] disordered = { 0xC0, 0x01, 0, 0, 0, 6, 0x00, 0x01, 0, 0, 0, 0 };
            // Header built by hand: the length fits in its last byte here, and the CRC bytes are
            // reversed into big-endian order. The CRC therefore matches, and only the wrong item
            // id can make parsing fail.
            byte[] image = new byte[8 + disordered.Length];
            image[3] = (byte)disordered.Length;
            System.Array.Copy(System.BitConverter.GetBytes(new Crc32().ComputeChecksum(disordered)).Reverse().ToArray(), 0, image, 4, 4);
            disordered.CopyTo(image, 8);
            Assert.Null(XBLParser.ExtractXBLInformation(image));

            // The body's CRC no longer the header's.
            xbl[xbl.Length - 1] ^= 1;
            // Flipping one bit of the body leaves its length right but breaks the CRC match.
            Assert.Null(XBLParser.ExtractXBLInformation(xbl));
        }

        [Fact]
        public void ChangedChildContent_IsWrittenByTheParentContainer()
        {
            XBLParser.generate(new List<XblElement> { new XblNode(1, 0, null, true) { Items = { new XblNode(6, 1, new byte[] { 3 }) } } }, out byte[] xbl, out _);
            List<XblElement> parsed = XBLParser.ExtractXBLInformation(xbl);

            ((XblNode)parsed[0]).Items[0].rawContent = new byte[] { 99 };
            XBLParser.generate(parsed, out byte[] patched, out _);

            Assert.Equal(99, ((XblNode)XBLParser.ExtractXBLInformation(patched)[0]).Items[0].rawContent[0]);
        }

        [Fact]
        public void ProjectXbl_SplitFromTheCompleteAndUsbFilesAndParsed()
        {
            var project = RootTests.NewBacnetKnxProject(2);
            project.mInternal.BbmdIP = "0.0.0.0";
            project.mExternal.Key1 = project.mExternal.Key2 = project.mExternal.Key3 = "FFFF";
            byte[] xbl = JalvirixXBL.GenerateXBLFile(project, null);
            byte[] zip = { 0x50, 0x4B, 5, 6, 7 };

            // What frmMain sends (XBL, zip) and what the USB settings write (XBL, project header, zip).
            byte[] complete = xbl.Concat(zip).ToArray();
            // The USB layout puts a project header between the XBL and the zip, and the same XBL
            // split must still find the XBL's end.
            byte[] usb = xbl.Concat(ProjectUtils.GenerateProjectZIPHeader(project, zip)).Concat(zip).ToArray();

            Assert.Equal(xbl, ProjectUtils.ExtractXBLDataFromComplete(complete));
            Assert.Equal(zip, ProjectUtils.ExtractProjectData(complete));
            Assert.Equal(xbl, ProjectUtils.ExtractXBLDataFromComplete(usb));
            Assert.Equal(zip, ProjectUtils.ExtractProjectData(usb, 362));
            List<XblElement> parsed = XBLParser.ExtractXBLInformation(ProjectUtils.ExtractXBLDataFromComplete(complete));
            // The project's XBL parses into four top-level elements, tags 1 to 4 in order.
            Assert.Equal(new uint[] { 1, 2, 3, 4 }, parsed.Select(e => e.tagId));
        }

        [Fact]
        public void Strings_NullTerminatedAndFixedSlots()
        {
            // The third argument caps the whole result, terminator included: "abcdef" in 4 bytes
            // keeps "abc" plus 0.
            Assert.Equal(new byte[] { (byte)'a', (byte)'b', (byte)'c', 0 }, XBLParser.ConvertStringToByteArrayNull("abcdef", 8, 4));
            Assert.Equal(new byte[] { 0 }, XBLParser.ConvertStringToByteArrayNull(null, 8));
            // The cut never splits a character: "é" takes two bytes.
            Assert.Equal(new byte[] { (byte)'a', 0 }, XBLParser.ConvertStringToByteArrayNull("aé", 2, 3));

            // The result is 33 bytes long, padded past the name, and reading it back stops at the
            // name's end.
            byte[] slot = XBLParser.ConvertStringToByteArrayFixLen("name", 32, 33);
            Assert.Equal(33, slot.Length);
            Assert.Equal("name", XBLParser.ConvertByteArrayFixedToString(slot));
            Assert.Equal("abcd", XBLParser.ConvertByteArrayFixedToString(XBLParser.ConvertStringToByteArrayFixed("abcdef", 4)));
        }

        [Fact]
        public void ReverseBytes_SwapsByteOrder()
        {
            Assert.Equal((ushort)0x3412, XBLParser.ReverseBytes((ushort)0x1234));
            Assert.Equal(0x78563412u, XBLParser.ReverseBytes(0x12345678u));
        }
    }
}
