/*
 * Maps each supported object type enum value to its descriptor text from the resources, and offers
 * lookups from an integer or an enum name back to the enum. Each construction fills a fresh table
 * of 17 entries, and both GetEnum overloads build and discard a new table on every call. The
 * comparison operators treat a table as a set: a string matches if it is one of the descriptors,
 * and an enum value matches if it is one of the keys.
 */
using System.Collections.Generic;
using System.Linq;

namespace QuameTix.Protocols.BAC
{
    public class BacnetTypeEx : Dictionary<BacnetType, string>
    {
        public override int GetHashCode()
        {
            // Every table built by the constructor holds the same 17 entries, so all share this
            // hash. That stays consistent with Equals, which compares references.
            return this.Count;
        }

        // Gets the enum element by the integer index
        public static BacnetType GetEnum(int value)
        {
            // Scans the keys linearly. For example, the integer of BacnetType.AI returns AI, while
            // any value with no key in the table returns UNKNOWN.
            BacnetTypeEx self = new BacnetTypeEx();
            // Unknown values return UNKNOWN instead of failing.
            return self.Keys.Where(o => (int)o == value).DefaultIfEmpty(BacnetType.UNKNOWN).First();
        }

        // Gets the enum element by the string descriptor
        public static BacnetType GetEnum(string value)
        {
            BacnetTypeEx self = new BacnetTypeEx();
            // Matches the enum member name, not the resource descriptor: "AI" gives AI, while the
            // descriptor text gives UNKNOWN unless it equals a member name.
            return self.Keys.Where(o => o.ToString() == value).DefaultIfEmpty(BacnetType.UNKNOWN).First();
        }

        public override bool Equals(object obj)
        {
            // No operator takes two BacnetTypeEx operands, so this == is reference equality. Null
            // gives false, and an argument of another type makes the cast throw
            // InvalidCastException.
            return this == (BacnetTypeEx)obj;
        }

        public static bool operator ==(string descriptor, BacnetTypeEx classe)
        {
            // Requires a non-null table. The test is against the descriptor values, so whether a
            // string matches depends on the resource text.
            return classe.ContainsValue(descriptor);
        }

        public static bool operator !=(string descriptor, BacnetTypeEx classe)
        {
            return !classe.ContainsValue(descriptor);
        }

        public static bool operator ==(BacnetType enumValue, BacnetTypeEx classe)
        {
            // True for any of the 17 registered types; for example, SCH gives true and UNKNOWN
            // gives false.
            return classe.ContainsKey(enumValue);
        }

        public static bool operator !=(BacnetType enumValue, BacnetTypeEx classe)
        {
            return !classe.ContainsKey(enumValue);
        }

        public BacnetTypeEx()
        {
            Add(BacnetType.AI,      Resources.bacnetType_AI);
            Add(BacnetType.AO,      Resources.bacnetType_AO);
            Add(BacnetType.AV,      Resources.bacnetType_AV);
            Add(BacnetType.BI,      Resources.bacnetType_BI);
            Add(BacnetType.BO,      Resources.bacnetType_BO);
            Add(BacnetType.BV,      Resources.bacnetType_BV);
            Add(BacnetType.CAL,     Resources.bacnetType_CAL);
            Add(BacnetType.DEV,     Resources.bacnetType_DEV);
            Add(BacnetType.LOOP,    Resources.bacnetType_LOOP);
            Add(BacnetType.MI,      Resources.bacnetType_MI);
            Add(BacnetType.MO,      Resources.bacnetType_MO);
            Add(BacnetType.MV,      Resources.bacnetType_MV);
            Add(BacnetType.NC,      Resources.bacnetType_NC);
            Add(BacnetType.SCH,     Resources.bacnetType_SCH);
            Add(BacnetType.TL_S,    Resources.bacnetType_TL_S);
            Add(BacnetType.ACCUM,   Resources.bacnetType_ACCUM);
            Add(BacnetType.TL_M,    Resources.bacnetType_TL_M);
        }
    }
}
