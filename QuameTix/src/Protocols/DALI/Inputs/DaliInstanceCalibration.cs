/*
 * Holds a set of lux/raw calibration pairs for a DALI input instance and turns them into a linear
 * conversion. Measures start as -1 placeholders, are loaded from or saved to XML "Measure"
 * elements, or are edited through DataGridView rows. A pair counts only when neither Lux nor Raw
 * is -1. GenerateConversion regresses lux on resolution-limited raw values, and
 * FillCalibrationChart reuses it through GetRegressionValues to plot the points with the fitted
 * line. Callers should pass the same resolution and isLimited values to the chart, grid and setter
 * calls, because raw values are shown and parsed through that same limiting.
 */
namespace QuameTix.Protocols.DALI.Inputs
{
    using QuameTix.Protocols.DALI.External.Inputs;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows.Forms;
    using System.Windows.Forms.DataVisualization.Charting;
    using System.Xml;

    public class DaliInstanceCalibration
    {
        /// <summary>
        /// Every call in this class passes this as the maximum resolution to GetLimitedRaw or
        /// SetNonLimitedRaw, except GetCalibrationRows, which takes the maximum as a parameter.
        /// </summary>
        public const int MAX_LIMITED_RESOLUTION = 10;
        /// <summary>
        /// This is the number of placeholders the parameterless constructor creates; lists loaded
        /// from XML or set from grid rows can hold any count.
        /// </summary>
        public const int MEASURES_COUNT = 10;
        private List<CalibrationMeasure> _measures;

        public List<CalibrationMeasure> Measures
        {
            get
            {
                return _measures;
            }
        }

        /// <summary>
        /// Each placeholder has Lux and Raw of -1, the sentinel the other methods skip, so a new
        /// calibration yields no conversion until at least two pairs are filled.
        /// </summary>
        public DaliInstanceCalibration()
        {
            _measures = new List<CalibrationMeasure>();
            for (int iAux = 0; iAux < MEASURES_COUNT; iAux++)
            {
                var auxMeasure = new CalibrationMeasure();
                auxMeasure.Lux = -1;
                auxMeasure.Raw = -1;
                _measures.Add(auxMeasure);
            }
        }

        public DaliInstanceCalibration(DaliInstanceCalibration baseObject)
        {
            CopyFrom(baseObject);
        }

        private void CopyFrom(DaliInstanceCalibration baseObject)
        {
            // ToList gives this instance its own list, so adding or clearing measures on one
            // object does not change the other's list.
            this._measures = baseObject._measures.ToList();
        }

        /// <summary>
        /// Every "Measure" child is read with en-US parsing, so a dot is the decimal separator, and
        /// a missing Lux or Raw attribute throws. With a null node, five placeholders are seeded
        /// instead.
        /// </summary>
        public DaliInstanceCalibration(XmlNode node)
        {
            this._measures = new List<CalibrationMeasure>();
            var cultureInfoForDecimals = new System.Globalization.CultureInfo("en-US");

            if (node != null)
            {
                var xmlNodes = node.SelectNodes("Measure");
                foreach (XmlNode auxNode in xmlNodes)
                {
                    var auxCalibrationMeasure = new CalibrationMeasure();
                    auxCalibrationMeasure.Lux = Convert.ToDecimal(auxNode.Attributes["Lux"].Value, cultureInfoForDecimals);
                    auxCalibrationMeasure.Raw = Convert.ToDecimal(auxNode.Attributes["Raw"].Value, cultureInfoForDecimals);
                    this._measures.Add(auxCalibrationMeasure);
                }
            }
            else
            {
                for (int iAux = 0; iAux < 5; iAux++)
                {
                    var auxMeasure = new CalibrationMeasure();
                    auxMeasure.Lux = -1;
                    auxMeasure.Raw = -1;
                    _measures.Add(auxMeasure);
                }
            }
        }

        /// <summary>
        /// One Measure element is written per stored pair, with placeholders written as -1 and
        /// values formatted with the caller's culture. The element is returned unattached for the
        /// caller to append.
        /// </summary>
        internal XmlNode ToXML(XmlDocument xDoc, System.Globalization.CultureInfo cultureInfo)
        {
            var calibrationNode = xDoc.CreateElement("CalibrationConfig");
            foreach (var auxMeasure in _measures)
            {
                var calibrationMeasure = xDoc.CreateElement("Measure");
                calibrationMeasure.SetAttribute("Lux", auxMeasure.Lux.ToString(cultureInfo));
                calibrationMeasure.SetAttribute("Raw", auxMeasure.Raw.ToString(cultureInfo));
                calibrationNode.AppendChild(calibrationMeasure);
            }
            return calibrationNode;
        }

        public Conversion GenerateConversion(int resolution, bool isLimited)
        {
            // With no measures there is nothing to fit, so null is returned.
            if (_measures.Count == 0)
            {
                return null;
            }
            // The work is done on copies because the limiting step below overwrites Raw and must
            // not change the stored measures.
            var tempCalibration = new List<CalibrationMeasure>();
            foreach(var auxMeasure in _measures)
            {
                tempCalibration.Add(new CalibrationMeasure(auxMeasure));
            }
            if (tempCalibration.Where(x => x.Raw != -1 && x.Lux != -1).ToList().Count < 2)
            {
                //Cant do regression with less than 2 points
                return null;
            }

            //Get limited raw values with specfied resolution (like Lighting can)
            foreach(var auxMeasure in tempCalibration)
            {
                // Placeholders pass through GetLimitedRaw too, which is why the -1 check is
                // repeated after this loop before values are collected.
                auxMeasure.Raw = auxMeasure.GetLimitedRaw(MAX_LIMITED_RESOLUTION, resolution, isLimited);
            }

            var rawCalibration = new List<double>();
            var luxCalibration = new List<double>();

            for (int i = 0; i < tempCalibration.Count; i++)
            {
                if (tempCalibration[i].Raw != -1 && tempCalibration[i].Lux != -1)
                {
                    rawCalibration.Add((double)tempCalibration[i].Raw);
                    luxCalibration.Add((double)tempCalibration[i].Lux);
                }
            }

            // Lux is fitted against raw. For example, limited raws 100 and 200 with lux 50 and 150
            // give slope 1 and intercept -50, stored as Param2 and Param3. The rsquared value is
            // not kept, and a failed fit returns null.
            if (JalvirixMath.LinearRegression(rawCalibration.ToArray(), luxCalibration.ToArray(), out double rsquared, out double yintercept, out double slope))
            {
                var conv = new Conversion();
                conv.Type = QuameTix.Enums.ConversionType.ARITH;
                // Param1 and Param4 are fixed at 0.
                conv.Param1 = 0;
                conv.Param2 = (float)slope;
                conv.Param3 = (float)yintercept;
                conv.Param4 = 0;
                return conv;
            }
            return null;
        }

        public bool FillCalibrationChart(Chart calibrationChart, int res, bool isLimited)
        {
            try
            {
                // Series are cleared before the point count is checked, so a false return leaves
                // the chart empty instead of showing stale points.
                calibrationChart.Invalidate();
                calibrationChart.Series.Clear();

                //No calibration :(
                var calibrationEditieLux = _measures.Where(x => x.Lux != -1 && x.Raw != -1).ToList().Count;

                if (calibrationEditieLux < 2)
                {
                    return false;
                }

                else
                {
                    var serie_points = new Series()
                    {
                        Name = "serie_points",
                        Color = QuameTix.JalvirixOem.CorporativeColor,
                        IsVisibleInLegend = false,
                        IsXValueIndexed = false,
                        ChartType = SeriesChartType.Point,
                        MarkerStyle = MarkerStyle.Circle
                    };

                    foreach (CalibrationMeasure auxMeasure in _measures)
                    {
                        if (auxMeasure.Raw != -1 && auxMeasure.Lux != -1)
                        {
                            // X is the limited raw, so the points sit on the same scale the
                            // regression was fitted on.
                            serie_points.Points.AddXY(auxMeasure.GetLimitedRaw(MAX_LIMITED_RESOLUTION, res, isLimited), auxMeasure.Lux);
                        }
                    }

                    calibrationChart.Series.Add(serie_points);

                    //Can we regress
                    if (GetRegressionValues(res, isLimited, out var regressionX, out var regressionY))
                    {
                        // The line is drawn only when the fit succeeds; otherwise the chart still
                        // shows the points and the method returns true.
                        var serie_reg = new Series()
                        {
                            Name = "serie_regression",
                            Color = QuameTix.JalvirixOem.CorporativeColor,
                            IsVisibleInLegend = false,
                            ChartType = SeriesChartType.Line
                        };
                        for (int iAux = 0; iAux < regressionX.Count; iAux++)
                        {
                            serie_reg.Points.AddXY(regressionX[iAux], regressionY[iAux]);
                        }
                        calibrationChart.Series.Add(serie_reg);
                    }
                    // Axes are rescaled because the series were replaced.
                    calibrationChart.ChartAreas[0].RecalculateAxesScale();
                    calibrationChart.Invalidate();

                    return true;
                }
            }
            catch (Exception catchException)
            {
                // Any chart error is logged and reported as false.
                SessionLog.WriteError(catchException);
                return false;
            }
        }

        /// <summary>
        /// The conversion is recomputed here rather than passed in, so each chart refresh runs the
        /// regression once through this method.
        /// </summary>
        private bool GetRegressionValues(int resolution, bool isLimited, out List<decimal> regressionX, out List<decimal> regressionY)
        {
            var result = GenerateConversion(resolution, isLimited);

            regressionX = new List<decimal>();
            regressionY = new List<decimal>();
            if (result == null)
            {
                return false;
            }
            // Param1 is always 0 from GenerateConversion, so Math.Pow(10, 0) makes the factor 1
            // and Y is slope times limited raw plus intercept. With slope 1 and intercept -50, raw
            // 100 plots at 50.
            decimal rSquared = (decimal)result.Param1;
            decimal slope = (decimal)result.Param2;
            decimal yInterception = (decimal)result.Param3;
            // There is one regression point per valid measure, in stored order, so the line joins
            // them in that order.
            for (var i = 0; i < _measures.Count; i++)
            {
                if (_measures[i].Raw != -1 && _measures[i].Lux != -1)
                {
                    regressionX.Add(_measures[i].GetLimitedRaw(MAX_LIMITED_RESOLUTION, resolution, isLimited));
                    regressionY.Add(_measures[i].GetLimitedRaw(MAX_LIMITED_RESOLUTION, resolution, isLimited) * slope * (decimal)Math.Pow(10, (double)rSquared) + yInterception);
                }
            }
            return true;
        }

        /// <summary>
        /// One row is built per measure, placeholders included; max_resolution is handed straight
        /// to GetMeasureRow.
        /// </summary>
        public List<DataGridViewRow> GetCalibrationRows(int max_resolution, int resolution, bool isLimited)
        {
            var rows = new List<DataGridViewRow>();

            foreach (var auxMeasure in _measures)
            {
                rows.Add(auxMeasure.GetMeasureRow(max_resolution, resolution, isLimited));
            }
            return rows;
        }
        
        internal bool SetCalibrationParamsFromRows(DataGridViewRowCollection rows, int resolution, bool isLimited)
        {
            // The rows are parsed into a separate list first, so a row that fails halfway leaves the
            // existing measures untouched and returns false.
            var parsedMeasures = new List<CalibrationMeasure>();
            try
            {
                foreach (DataGridViewRow auxRow in rows)
                {
                    var auxMeasure = new CalibrationMeasure();
                    // Column 0 holds lux and column 1 holds raw, and "-" marks an empty cell that
                    // maps to the -1 sentinel. A null cell value throws here and ends in the
                    // catch, returning false.
                    if (auxRow.Cells[0].Value.ToString() == "-")
                    {
                        auxMeasure.Lux = -1;
                    }
                    else
                    {
                        // When the cell holds a string, Convert.ToDecimal parses it with the
                        // current culture, not the en-US culture the XML reader uses.
                        auxMeasure.Lux = Convert.ToDecimal(auxRow.Cells[0].Value);
                    }

                    if (auxRow.Cells[1].Value.ToString() == "-")
                    {
                        auxMeasure.Raw = -1;
                    }
                    else
                    {
                        // The grid shows limited raws, so the entered value goes to
                        // SetNonLimitedRaw with the same resolution and flag used for display
                        // before it is stored.
                        auxMeasure.SetNonLimitedRaw(Convert.ToDecimal(auxRow.Cells[1].Value), MAX_LIMITED_RESOLUTION, resolution, isLimited);
                    }
                    parsedMeasures.Add(auxMeasure);
                }
                // The stored count follows the row count, so the list can grow or shrink from its
                // initial size.
                _measures.Clear();
                _measures.AddRange(parsedMeasures);
                return true;
            }
            catch (Exception catchException)
            {
                SessionLog.WriteError(catchException);
                return false;
            }
        }
    }
}
