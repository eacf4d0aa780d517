using System;
using System.Reflection;

namespace QuameTix
{
    /// <summary>
    /// The part of JalvirixConversion that works on the protocol objects through ConversionObject.
    /// </summary>
    public static partial class JalvirixConversion
    {
        #region Objects

        /// <summary>
        /// Gives signalObject the filter and operation lists chosen in frmSelectConversion and
        /// returns it, so the list entry can be assigned back whether it is a class or a struct.
        /// </summary>
        public static T ReplaceConversions<T>(T signalObject, ConversionObject conversionObject)
        {
            object target = signalObject;
            SetMember(target, "FilterIDs", conversionObject.FilterIDs);
            SetMember(target, "OperationIDs", conversionObject.OperationIDs);
            return (T)target;
        }

        /// <summary>
        /// As above, for a BACnet object that also keeps the index of its state map.
        /// </summary>
        public static T ReplaceConversions<T>(T signalObject, ConversionObject conversionObject, int mapIndex)
        {
            object target = ReplaceConversions(signalObject, conversionObject);
            SetMember(target, "MapIndex", mapIndex);
            return (T)target;
        }

        private static void SetMember(object target, string name, object value)
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
            Type type = target.GetType();
            PropertyInfo property = type.GetProperty(name, flags);
            if (property != null && property.CanWrite)
            {
                property.SetValue(target, value, null);
                return;
            }
            FieldInfo field = type.GetField(name, flags);
            if (field == null)
                throw new MissingMemberException(type.FullName, name);
            field.SetValue(target, value);
        }

        #endregion
    }
}
