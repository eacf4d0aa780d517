/*
 * Pairs a conversion index with an inversion flag and offers three ways to copy the pair.
 */
namespace QuameTix
{
    public class ConversionId
    {

        #region Properties

        /// <summary>
        /// Properties
        /// </summary>
        public short ConversionIndex { get; set; }
        public bool IsInverted { get; set; }

        #endregion Properties


        #region Methods

        /// <summary>
        /// Returns a new instance holding this object's two values.
        /// </summary>
        public ConversionId CopyTo()
        {
            return new ConversionId
            {
                ConversionIndex = this.ConversionIndex,
                IsInverted = this.IsInverted,
            };
        }

        public void CopyFrom(ConversionId baseObject)
        {
            ConversionIndex = baseObject.ConversionIndex;
            IsInverted = baseObject.IsInverted;
        }

        #endregion Methods


        #region Constructors
        /// <summary>
        /// Copy constructor that goes through CopyFrom.
        /// </summary>
        public ConversionId(ConversionId baseObject)
        {
            CopyFrom(baseObject);
        }

        public ConversionId()
        {
        }

        #endregion Constructors

    }
}
