namespace QuameTix.Protocols.DALI.Inputs
{
    using System;
    using System.Windows.Forms;

    /// <summary>
    /// One calibration point of a light sensor: the lux measured on site and the raw value the
    /// sensor reported for it. -1 in either field marks an empty slot.
    /// </summary>
    public class CalibrationMeasure
    {
        public decimal Lux { get; set; }

        /// <summary>
        /// Raw value at the full resolution of the instance.
        /// </summary>
        public decimal Raw { get; set; }

        public CalibrationMeasure()
        {
            Lux = -1;
            Raw = -1;
        }

        public CalibrationMeasure(CalibrationMeasure baseObject)
        {
            Lux = baseObject.Lux;
            Raw = baseObject.Raw;
        }

        /// <summary>
        /// Raw value as the gateway reports it. When the resolution is limited and the instance
        /// resolution is above maxLimitedResolution, the gateway drops the lowest bits, so the raw
        /// value is divided by 2^(resolution - maxLimitedResolution). For example, raw 1000 at 12
        /// bits limited to 10 gives 250.
        /// </summary>
        public decimal GetLimitedRaw(int maxLimitedResolution, int resolution, bool isLimited)
        {
            if (!isLimited || resolution <= maxLimitedResolution)
            {
                return Raw;
            }
            return Raw / (decimal)Math.Pow(2, resolution - maxLimitedResolution);
        }

        /// <summary>
        /// Stores a raw value given as the gateway reports it, the inverse of GetLimitedRaw.
        /// </summary>
        public void SetNonLimitedRaw(decimal limitedRaw, int maxLimitedResolution, int resolution, bool isLimited)
        {
            if (!isLimited || resolution <= maxLimitedResolution)
            {
                Raw = limitedRaw;
                return;
            }
            Raw = limitedRaw * (decimal)Math.Pow(2, resolution - maxLimitedResolution);
        }

        /// <summary>
        /// Row for the calibration grid: lux in the first cell and the raw value, as the gateway
        /// reports it, in the second. Empty values show "-", which SetCalibrationParamsFromRows
        /// reads back as -1.
        /// </summary>
        public DataGridViewRow GetMeasureRow(int maxLimitedResolution, int resolution, bool isLimited)
        {
            DataGridViewRow row = new DataGridViewRow();

            DataGridViewTextBoxCell luxCell = new DataGridViewTextBoxCell();
            luxCell.Value = Lux == -1 ? "-" : Lux.ToString();
            row.Cells.Add(luxCell);

            DataGridViewTextBoxCell rawCell = new DataGridViewTextBoxCell();
            rawCell.Value = Raw == -1 ? "-" : GetLimitedRaw(maxLimitedResolution, resolution, isLimited).ToString();
            row.Cells.Add(rawCell);

            return row;
        }
    }
}
