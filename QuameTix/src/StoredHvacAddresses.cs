/*
 * Keeps one list of user-assigned object addresses. Each entry is keyed either by an HVAC signal
 * identity (AC entries) or by a DALI signal identity (DALI entries), and carries a RequiresCustom
 * flag that the lookups also match on. The list is loaded from the UserAddress children of an XML
 * node and written back under an HvacAddresses element. AddItem inserts or overwrites entries, and
 * the Contains, Get and FromUnit lookups rebuild a key from loose indices and compare it with
 * Equals. When units, ECGs, instances or input devices are removed or duplicated, the Remove,
 * Reorder and Clone methods shift or copy the stored indices to match.
 */
using QuameTix.Protocols.DALI;
using System.Collections.Generic;
using System.Linq;
using System.Xml;

namespace QuameTix
{
    public class StoredHvacAddresses
    {
        /// <summary>
        /// Entries of both kinds share this list; Type decides which key property, HvacProperties
        /// or DaliProperties, the lookups compare.
        /// </summary>
        private List<HvacObjectAddress> _addresses;

        /// <summary>
        /// True once any entry is stored, whatever its Enabled value; an empty list gives false.
        /// </summary>
        public bool IsEnabled
        {
            get
            {
                return _addresses.Count > 0;
            }
        }

        public StoredHvacAddresses()
        {
            _addresses = new List<HvacObjectAddress>();
        }

        /// <summary>
        /// A null node gives an empty store instead of an exception; otherwise one entry is built
        /// for each UserAddress element directly under the node, in document order.
        /// </summary>
        public StoredHvacAddresses(XmlNode node)
        {
            _addresses = new List<HvacObjectAddress>();
            if (node != null)
            {
                foreach (XmlNode element in node.SelectNodes("UserAddress"))
                {
                    _addresses.Add(new HvacObjectAddress(element));
                }
            }
        }

        /// <summary>
        /// Creates a new HvacAddresses element owned by xDoc, with one child per entry in list
        /// order; the caller still has to append the returned element to the document.
        /// </summary>
        public XmlElement ToXML(XmlDocument xDoc)
        {
            XmlElement newElem = xDoc.CreateElement("HvacAddresses");

            foreach (HvacObjectAddress add in _addresses)
            {
                newElem.AppendChild(add.ToXML(xDoc));
            }

            return newElem;
        }

        /// <summary>
        /// Inserts or updates an AC entry and returns true, or changes nothing and returns false
        /// when hvacProp is null or its Signal is -1. An existing entry is matched on
        /// HvacProperties.Equals alone, without checking Type or RequiresCustom, so calling again
        /// for the same key with another requiresCustom overwrites that entry's flag instead of
        /// adding a second entry.
        /// </summary>
        public bool AddItem(HvacCharacter hvacProp, string address, bool enabled, bool requiresCustom, string extraAddress = "", string addressFlags = "")
        {
            if (hvacProp != null && hvacProp.Signal != -1)
            {
                if (_addresses.Any(x => x.HvacProperties.Equals(hvacProp)))
                {
                    // Find uses the same predicate that Any just accepted, so a match exists here.
                    HvacObjectAddress ht = _addresses.Find(x => x.HvacProperties.Equals(hvacProp));
                    ht.ObjectAddress = address;
                    ht.Enabled = enabled;
                    ht.AddressExtra = extraAddress;
                    ht.AddressFlags = addressFlags;
                    ht.RequiresCustom = requiresCustom;
                    return true;
                }
                else
                {
                    // New entries are typed AC so that the AC-only lookups below can find them,
                    // and they hold a new HvacCharacter built from hvacProp rather than the
                    // caller's instance.
                    _addresses.Add(new HvacObjectAddress { Type = UserAddressType.AC, ObjectAddress = address, Enabled = enabled, RequiresCustom = requiresCustom,
                        AddressExtra = extraAddress, AddressFlags = addressFlags, HvacProperties = new HvacCharacter(hvacProp) });
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Insert-or-update for DALI keys, rejected when daliProp is null or its SpecSignalIndex is
        /// -1. Unlike the AC overload, the match includes RequiresCustom, so one DALI key can hold
        /// a custom and a non-custom entry side by side, and an update never has to change the
        /// flag.
        /// </summary>
        public bool AddItem(DaliCharacter daliProp, string address, bool enabled, bool requiresCustom, string extraAddress = "", string addressFlags = "")
        {
            if (daliProp != null && daliProp.SpecSignalIndex != -1)
            {
                if (_addresses.Any(x => x.DaliProperties.Equals(daliProp) && x.RequiresCustom == requiresCustom))
                {
                    HvacObjectAddress ht = _addresses.Find(x => x.DaliProperties.Equals(daliProp) && x.RequiresCustom == requiresCustom);
                    ht.ObjectAddress = address;
                    ht.Enabled = enabled;
                    ht.AddressExtra = extraAddress;
                    ht.AddressFlags = addressFlags;
                    return true;
                }
                else
                {
                    _addresses.Add(new HvacObjectAddress { Type = UserAddressType.DALI, ObjectAddress = address, Enabled = enabled, RequiresCustom = requiresCustom,
                        AddressExtra = extraAddress, AddressFlags = addressFlags, DaliProperties = new DaliCharacter(daliProp) });
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Builds an HVAC key from signal, device, OU and port indices, then reports whether an AC
        /// entry with that key and the given RequiresCustom value exists.
        /// </summary>
        internal bool Contains(int signalSpecIndex, int deviceIndex, int ouIndex, int port, bool requiresCustom)
        {
            HvacCharacter hvacProp = new HvacCharacter { Signal = signalSpecIndex, HvacUnitIndex = deviceIndex, OuIndex = ouIndex, PortIndex = port };
            return _addresses.Any(x => x.Type == UserAddressType.AC && x.HvacProperties.Equals(hvacProp) && x.RequiresCustom == requiresCustom);

        }

        /// <summary>
        /// BININPUTS and BDCAST report false without searching the list, even if an entry of that
        /// type was added.
        /// </summary>
        internal bool Contains(DaliSignalType type, int signalIndex, int ecgIdx, int instanceIndex, int portIndex, bool requiresCustom)
        {
            if (type == DaliSignalType.BININPUTS || type == DaliSignalType.BDCAST)
                return false;
            DaliCharacter daliProp = new DaliCharacter(type, signalIndex, ecgIdx, instanceIndex, portIndex);
            return _addresses.Any(x => x.Type == UserAddressType.DALI && x.DaliProperties.Equals(daliProp) && x.RequiresCustom == requiresCustom);
        }

        internal bool Contains(HvacCharacter hvacProp, bool requiresCustom)
        {
            return _addresses.Any(x => x.HvacProperties.Equals(hvacProp) && x.Type == UserAddressType.AC && x.RequiresCustom == requiresCustom);
        }

        internal bool Contains(DaliCharacter daliProp, bool requiresCustom)
        {
            return _addresses.Any(x => x.DaliProperties.Equals(daliProp) && x.Type == UserAddressType.DALI && x.RequiresCustom == requiresCustom);
        }

        /// <summary>
        /// Returns the ObjectAddress of the matching DALI entry, with requiresCustom defaulting to
        /// true. First throws InvalidOperationException when nothing matches, so a Contains check
        /// with the same arguments should come first.
        /// </summary>
        internal string GetAddress(DaliSignalType type, int signalSpecIndex, int ecgIdx, int instanceIndex = -1, int portIndex = -1, bool requiresCustom = true)
        {
            DaliCharacter daliProp = new DaliCharacter(type, signalSpecIndex, ecgIdx, instanceIndex, portIndex);
            return _addresses.First(x => x.Type == UserAddressType.DALI && x.DaliProperties.Equals(daliProp) && x.RequiresCustom == requiresCustom).ObjectAddress;
        }

        /// <summary>
        /// AC counterpart: the key is built from signal, device, OU and port indices, with OU and
        /// port defaulting to -1, and a miss throws the same way.
        /// </summary>
        internal string GetAddress(int signalSpecIndex, int deviceIndex, int ouIndex = -1, int port = -1, bool requiresCustom = true)
        {
            HvacCharacter hvacProp = new HvacCharacter { Signal = signalSpecIndex, HvacUnitIndex = deviceIndex, OuIndex = ouIndex, PortIndex = port };
            return _addresses.First(x => x.Type == UserAddressType.AC && x.HvacProperties.Equals(hvacProp) && x.RequiresCustom == requiresCustom).ObjectAddress;
        }

        /// <summary>
        /// Same DALI lookup as GetAddress, returning AddressExtra; it also throws when nothing
        /// matches.
        /// </summary>
        internal string GetExtraAddress(DaliSignalType type, int signalSpecIndex, int ecgIdx, int instanceIndex = -1, int portIndex = -1, bool requiresCustom = true)
        {
            DaliCharacter daliProp = new DaliCharacter(type, signalSpecIndex, ecgIdx, instanceIndex, portIndex);
            return _addresses.First(x => x.Type == UserAddressType.DALI && x.DaliProperties.Equals(daliProp) && x.RequiresCustom == requiresCustom).AddressExtra;
        }

        /// <summary>
        /// AC version of GetExtraAddress, keyed the same way as the AC GetAddress.
        /// </summary>
        internal string GetExtraAddress(int signalSpecIndex, int deviceIndex, int ouIndex = -1, int port = -1, bool requiresCustom = true)
        {
            HvacCharacter hvacProp = new HvacCharacter { Signal = signalSpecIndex, HvacUnitIndex = deviceIndex, OuIndex = ouIndex, PortIndex = port };
            return _addresses.First(x => x.Type == UserAddressType.AC && x.HvacProperties.Equals(hvacProp) && x.RequiresCustom == requiresCustom).AddressExtra;
        }

        /// <summary>
        /// Returns the AddressFlags of the matching AC entry; there is no DALI overload. It throws
        /// like GetAddress when no entry matches.
        /// </summary>
        internal string GetAddressFlags(int signalSpecIndex, int deviceIndex, int ouIndex = -1, int port = -1, bool requiresCustom = true)
        {
            HvacCharacter hvacProp = new HvacCharacter { Signal = signalSpecIndex, HvacUnitIndex = deviceIndex, OuIndex = ouIndex, PortIndex = port };
            return _addresses.First(x => x.Type == UserAddressType.AC && x.HvacProperties.Equals(hvacProp) && x.RequiresCustom == requiresCustom).AddressFlags;
        }

        /// <summary>
        /// Reports whether the non-custom AC entry for this key is enabled, and falls back to
        /// defaultActive when there is no such entry. Custom entries are ignored because both the
        /// Contains check and the First predicate require RequiresCustom false. Example: with only
        /// a custom entry stored for signal 3 on unit 0, the result is defaultActive.
        /// </summary>
        internal bool GetActiveFromUnit(bool defaultActive, int signalIndex, int unitIdx, int ouIndex, int portIndex)
        {
            HvacCharacter hvacProp = new HvacCharacter { Signal = signalIndex, HvacUnitIndex = unitIdx, OuIndex = ouIndex, PortIndex = portIndex };
            // Checking first keeps First from throwing when nothing matches.
            if (Contains(hvacProp, false)) 
                return _addresses.First(x => x.Type == UserAddressType.AC && x.HvacProperties.Equals(hvacProp) && !x.RequiresCustom).Enabled;
            else
                return defaultActive;
        }

        /// <summary>
        /// DALI counterpart; BININPUTS and BDCAST go straight to defaultActive, the same types that
        /// the index-based DALI Contains rejects.
        /// </summary>
        internal bool GetActiveFromUnit(bool defaultActive, DaliSignalType type, int signalIndex, int ecgIndex, int instanceIndex, int portIndex)
        {
            if (type == DaliSignalType.BININPUTS || type == DaliSignalType.BDCAST)
                return defaultActive;
            DaliCharacter daliProp = new DaliCharacter(type, signalIndex, ecgIndex, instanceIndex, portIndex);
            if (Contains(daliProp, false)) 
                return _addresses.First(x => x.Type == UserAddressType.DALI && x.DaliProperties.Equals(daliProp) && !x.RequiresCustom).Enabled;
            else
                return defaultActive;
        }

        /// <summary>
        /// Returns the matching DALI entry's AddressExtra. It returns defaultAddress for BININPUTS
        /// or BDCAST, and also when no entry has this key and requiresCustom, instead of throwing
        /// as GetExtraAddress does.
        /// </summary>
        internal string GetAddressExtraFromUnit(string defaultAddress, DaliSignalType type, int signalIndex,
            int ecgIndex, int instanceIndex, int portIndex, bool requiresCustom)
        {
            if (type == DaliSignalType.BININPUTS || type == DaliSignalType.BDCAST)
                return defaultAddress;
            DaliCharacter daliProp = new DaliCharacter(type, signalIndex, ecgIndex, instanceIndex, portIndex);
            if (Contains(daliProp, requiresCustom))
                return _addresses.First(x => x.Type == UserAddressType.DALI && x.DaliProperties.Equals(daliProp) && x.RequiresCustom == requiresCustom).AddressExtra;
            else
                return defaultAddress;
        }

        /// <summary>
        /// AC version, with the same fallback to defaultAddress when no matching entry exists.
        /// </summary>
        internal string GetAddressExtraFromUnit(string defaultAddress, int signalIndex, int unitIdx, int ouIndex, int portIndex, bool requiresCustom)
        {
            HvacCharacter hvacProp = new HvacCharacter { Signal = signalIndex, HvacUnitIndex = unitIdx, OuIndex = ouIndex, PortIndex = portIndex };
            if (Contains(hvacProp, requiresCustom))
                return _addresses.First(x => x.Type == UserAddressType.AC && x.HvacProperties.Equals(hvacProp) && x.RequiresCustom == requiresCustom).AddressExtra;
            else
                return defaultAddress;
        }

        /// <summary>
        /// Same lookup as the AC GetAddressExtraFromUnit, returning AddressFlags instead.
        /// </summary>
        internal string GetAddressFlagsFromUnit(string defaultAddress, int signalIndex, int unitIdx, int ouIndex, int portIndex, bool requiresCustom)
        {
            HvacCharacter hvacProp = new HvacCharacter { Signal = signalIndex, HvacUnitIndex = unitIdx, OuIndex = ouIndex, PortIndex = portIndex };
            if (Contains(hvacProp, requiresCustom))
                return _addresses.First(x => x.Type == UserAddressType.AC && x.HvacProperties.Equals(hvacProp) && x.RequiresCustom == requiresCustom).AddressFlags;
            else
                return defaultAddress;
        }

        /// <summary>
        /// Drops every custom entry of both AC and DALI types, leaving only the non-custom ones.
        /// </summary>
        internal void RemoveCustomItems()
        {
            _addresses.RemoveAll(x => x.RequiresCustom);
        }

        /// <summary>
        /// Removes all AC entries of one unit, whatever their signal or RequiresCustom value; the
        /// unit is identified by its unit, OU and port indices taken together.
        /// </summary>
        internal void RemoveItems(int unitIndex, int ouIndex, int portIndex)
        {
            _addresses.RemoveAll((x) => x.Type == UserAddressType.AC && (x.HvacProperties.HvacUnitIndex == unitIndex && x.HvacProperties.OuIndex == ouIndex && x.HvacProperties.PortIndex == portIndex));
        }

        /// <summary>
        /// Closes the index gap left after a unit is removed. When isIndoor is true, later unit
        /// indices on the same OU and port shift down by one; otherwise, later OU indices under the
        /// same unit index and port shift down. Example: with isIndoor true and unit 1 removed,
        /// entries for units 2 and 3 become 1 and 2, while unit 0 and other ports stay as they are.
        /// </summary>
        internal void ReorderItemsByUnit(int unitIndex, int ouIndex, int portIndex, bool isIndoor)
        {
            // Only the index field of each selected key is decremented; entries are neither
            // removed nor moved within the list.
            if (isIndoor)
                _addresses.Where(x => x.Type == UserAddressType.AC && (x.HvacProperties.HvacUnitIndex > unitIndex &&
                   x.HvacProperties.OuIndex == ouIndex && x.HvacProperties.PortIndex == portIndex)).ToList().ForEach(x => x.HvacProperties.HvacUnitIndex--);
            else
                _addresses.Where(x => x.Type == UserAddressType.AC && (x.HvacProperties.HvacUnitIndex == unitIndex &&
                   x.HvacProperties.OuIndex > ouIndex && x.HvacProperties.PortIndex == portIndex)).ToList().ForEach(x => x.HvacProperties.OuIndex--);
        }

        /// <summary>
        /// Removes the DALI entries of the given type at one exact position, where ECG, instance,
        /// input device and port indices all match. For ECG, ERROR-typed entries at the same
        /// position are removed as well.
        /// </summary>
        internal void RemoveItems(DaliSignalType type, int portIndex, int ecgIndex, int instanceIndex, int deviceInputIndex)
        {
            bool isEcg = (type == DaliSignalType.ECG) ? true : false;
            if (isEcg)
                _addresses.RemoveAll(x => (x.Type == UserAddressType.DALI) && (x.DaliProperties.Type == type || x.DaliProperties.Type == DaliSignalType.ERROR) && (x.DaliProperties.ECGIndex == ecgIndex && x.DaliProperties.InstanceIndex == instanceIndex && x.DaliProperties.InputDeviceIndex == deviceInputIndex && x.DaliProperties.PortIndex == portIndex));
            else
                _addresses.RemoveAll(x => x.Type == UserAddressType.DALI && x.DaliProperties.Type == type && (x.DaliProperties.ECGIndex == ecgIndex && x.DaliProperties.InstanceIndex == instanceIndex && x.DaliProperties.InputDeviceIndex == deviceInputIndex && x.DaliProperties.PortIndex == portIndex));
        }

        /// <summary>
        /// Removes every DALI entry of this type on one input device and port, whatever its ECG and
        /// instance indices.
        /// </summary>
        internal void RemoveItems(DaliSignalType type, int portIndex, int deviceInputIndex)
        {
            _addresses.RemoveAll(x => x.Type == UserAddressType.DALI && x.DaliProperties.Type == type && (x.DaliProperties.InputDeviceIndex == deviceInputIndex && x.DaliProperties.PortIndex == portIndex));
        }

        /// <summary>
        /// Shifts DALI indices down after a removal. For ECG, every ECG or ERROR entry on the port
        /// with a higher ECGIndex moves down one, across all instances and input devices. For
        /// INSTANCE, entries of that type on the same input device and port with a higher
        /// InstanceIndex move down one. Other types change nothing. Example: after ECG 4 on port 0
        /// is removed, ECG 5 becomes 4 and ECG 6 becomes 5.
        /// </summary>
        internal void ReorderItemsByUnit(DaliSignalType type, int portIndex, int ecgIndex, int instanceIndex, int deviceInputIndex)
        {
            if (type == DaliSignalType.ECG)
                _addresses.Where((x) => x.Type == UserAddressType.DALI && (x.DaliProperties.Type == type || x.DaliProperties.Type == DaliSignalType.ERROR) && (x.DaliProperties.ECGIndex > ecgIndex && x.DaliProperties.PortIndex == portIndex)).ToList().ForEach(x => x.DaliProperties.ECGIndex--);
            else if (type == DaliSignalType.INSTANCE)
                _addresses.Where((x) => x.Type == UserAddressType.DALI && x.DaliProperties.Type == type && (x.DaliProperties.InstanceIndex > instanceIndex && x.DaliProperties.InputDeviceIndex == deviceInputIndex && x.DaliProperties.PortIndex == portIndex)).ToList().ForEach(x => x.DaliProperties.InstanceIndex--);
        }

        /// <summary>
        /// Input-device version: only INSTANCE-typed entries on the port with a higher
        /// InputDeviceIndex are decremented, and any other type is ignored.
        /// </summary>
        internal void ReorderItemsByUnit(DaliSignalType type, int portIndex, int deviceInputIndex)
        {
            if (type == DaliSignalType.INSTANCE)
                _addresses.Where((x) => x.Type == UserAddressType.DALI && x.DaliProperties.Type == type && (x.DaliProperties.InputDeviceIndex > deviceInputIndex && x.DaliProperties.PortIndex == portIndex)).ToList().ForEach(x => x.DaliProperties.InputDeviceIndex--);
        }

        /// <summary>
        /// Duplicates stored entries onto a new index. Each selected entry goes through the copy
        /// constructor, and only the chosen index is then set to index. Entries are chosen by
        /// indexClone within portIndex. For ECG, every DALI entry with a matching ECGIndex is
        /// copied, whatever its type; for INSTANCE, idxInputDev decides between copying one
        /// instance on that input device and copying a whole input device. Any other type copies
        /// nothing.
        /// </summary>
        internal void CloneItems(DaliSignalType type, int portIndex, int index, int indexClone, int idxInputDev = -1)
        {
            if (type == DaliSignalType.ECG)
            {
                // ToList takes a snapshot first, because adding to _addresses while enumerating
                // the live Where query would make the enumerator throw InvalidOperationException.
                foreach (HvacObjectAddress addr in _addresses.Where((x) => x.Type == UserAddressType.DALI && x.DaliProperties.ECGIndex == indexClone && x.DaliProperties.PortIndex == portIndex).ToList())
                {
                    HvacObjectAddress newAdd = new HvacObjectAddress(addr);
                    newAdd.DaliProperties.ECGIndex = index;
                    _addresses.Add(newAdd);
                }
            }
            else if (type == DaliSignalType.INSTANCE)
            {
                // A value of -1 means no input device was given, so indexClone is then read as an
                // input device index instead of an instance index.
                if (idxInputDev != -1)
                {
                    foreach (HvacObjectAddress addr in _addresses.Where((x) => x.Type == UserAddressType.DALI && x.DaliProperties.InstanceIndex == indexClone && x.DaliProperties.PortIndex == portIndex && x.DaliProperties.InputDeviceIndex == idxInputDev).ToList())
                    {
                        HvacObjectAddress newAdd = new HvacObjectAddress(addr);
                        newAdd.DaliProperties.InstanceIndex = index;
                        _addresses.Add(newAdd);
                    }
                }
                else
                {
                    foreach (HvacObjectAddress addr in _addresses.Where((x) => x.Type == UserAddressType.DALI && x.DaliProperties.InputDeviceIndex == indexClone && x.DaliProperties.PortIndex == portIndex).ToList())
                    {
                        HvacObjectAddress newAdd = new HvacObjectAddress(addr);
                        newAdd.DaliProperties.InputDeviceIndex = index;
                        _addresses.Add(newAdd);
                    }
                }
            }
        }
    }
}
