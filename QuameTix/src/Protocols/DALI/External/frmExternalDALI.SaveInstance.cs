/*
 * Copies one edited setting from the form's controls into a DALI input instance held in _portList
 * and reports whether anything changed. SaveInstanceInformation uses only the Name of the edited
 * control to pick which field of the instance to update. It reads the new value from the matching
 * form field, not from the control argument, and then writes the instance object back into the
 * same list slot. Before that switch it asks AreParametersModified whether the control name
 * belongs to the set that marks the instance for sending, and sets ModifiedToSend if it does. When
 * the value is unchanged, the method returns false before the write-back, so the list slot is not
 * reassigned on that path.
 */
using System;
using System.Windows.Forms;
using QuameTix.Protocols.DALI.Inputs;

namespace QuameTix.Protocols.DALI.External
{
    public partial class frmExternalDali : Form
    {
        /// <summary>
        /// This method updates current parameters in port list of an instance
        /// (Applies the new value of the parameter edited in the given control to the port list.)
        /// </summary>
        /// <param name="portIndex"></param>
        /// <param name="inputDev"></param>
        /// <param name="idxInstance"></param>
        /// <param name="ctrl"></param>
        /// <returns>false when the parameter already held the control's value</returns>
        private bool SaveInstanceInformation(int portIndex, int inputDev, int idxInstance, Control ctrl)
        {
            // Builds a working DaliInstance from the instance stored at the three indices. Each
            // index must be valid for its collection, or this lookup fails before anything is
            // changed. Every edit below goes to this object, and the list slot sees it through the
            // assignment at the end of the method.
            DaliInstance daliInstance = new DaliInstance(_portList[portIndex].InputDeviceList[inputDev].Instances[idxInstance]);

            // Only the control's Name is used here, not its value. A null ctrl throws at this
            // point, because Name is read before anything else. The instance type, number,
            // description, BMS signal, event time and transition time controls are absent from the
            // list in AreParametersModified, so editing them updates the instance without setting
            // ModifiedToSend. A name such as rb_instActiveYes does set it.
            if (AreParametersModified(ctrl.Name))
            {
                // The flag is raised before the equality tests below, so it is set even when the
                // value turns out to be unchanged. In that case the early return skips the
                // write-back at the end of the method.
                daliInstance.ModifiedToSend = true;
            }

            // Each case compares against nameof of a form field, which yields that field's
            // identifier, so a case matches only while the control's Name equals its field name. A
            // name that matches no case falls out of the switch and changes no parameter, yet it
            // still reaches the write-back and returns true, with ModifiedToSend possibly set by
            // the step above.
            switch (ctrl.Name)
            {
                // The cases share one shape: read the new value from the named field, compare it
                // with the stored one, return false on equality, otherwise assign and break to the
                // write-back.
                case nameof(cb_instanceType):
                    // The combo box index is mapped to an instance type through
                    // GetInstanceTypeFromIndex. If the mapped type equals the current one, the
                    // method returns false and the list entry is left as it was.
                    if (daliInstance.Type == GetInstanceTypeFromIndex(cb_instanceType.SelectedIndex))
                    {
                        /// meaning parameter content is the same 
                        return false;
                    }
                    // The same mapping runs a second time for the store, so the index is
                    // translated identically for the test and the assignment.
                    daliInstance.Type = GetInstanceTypeFromIndex(cb_instanceType.SelectedIndex);
                    break;
                case nameof(l_instanceNumber):
                    // The label text is turned into a short address by
                    // JalvirixDali.GetShortAddressFromString and compared with the stored
                    // InstanceNumber. The identical conversion is repeated for the store below.
                    if (daliInstance.InstanceNumber == JalvirixDali.GetShortAddressFromString(l_instanceNumber.Text))
                    {
                        /// meaning parameter content is the same 
                        return false;
                    }
                    daliInstance.InstanceNumber = JalvirixDali.GetShortAddressFromString(l_instanceNumber.Text);
                    break;
                case nameof(tb_instanceName):
                    // String equality here is ordinal and case-sensitive. Renaming "Lamp" to
                    // "lamp" counts as a change and is saved, while retyping identical text
                    // returns false.
                    if (daliInstance.Description == tb_instanceName.Text)
                    {
                        /// meaning parameter content is the same 
                        return false;
                    }
                    daliInstance.Description = tb_instanceName.Text;
                    break;
                case nameof(rb_instActiveYes):
                    // The Yes button of each Yes/No pair stores its own Checked state directly.
                    if (daliInstance.InstanceActive == rb_instActiveYes.Checked)
                    {
                        /// meaning parameter content is the same 
                        return false;
                    }
                    daliInstance.InstanceActive = rb_instActiveYes.Checked;
                    break;
                case nameof(rb_instActiveNo):
                    // The No button stores the negation of its own Checked state. With
                    // rb_instActiveNo checked, Checked is true, so InstanceActive becomes false.
                    // If the method runs for both buttons after one switch, the first call stores
                    // the value, and the second finds it already held and returns false.
                    if (daliInstance.InstanceActive == !rb_instActiveNo.Checked)
                    {
                        /// meaning parameter content is the same 
                        return false;
                    }
                    daliInstance.InstanceActive = !rb_instActiveNo.Checked;
                    break;
                /* Instance Types */
                /* Push button BMS signal */
                case nameof(rb_inputValue):
                    // The BMS signal buttons store a fixed enum value rather than reading Checked.
                    // Whichever of the two names is passed sets its own value, whether that button
                    // is checked or not; the test only asks whether the value is already in
                    // PushConfig.
                    if (daliInstance.PushConfig.BmsSignal == DaliBmsSignalPush.INPUT_VALUE)
                    {
                        /// meaning parameter content is the same 
                        return false;
                    }
                    daliInstance.PushConfig.BmsSignal = DaliBmsSignalPush.INPUT_VALUE;
                    break;
                case nameof(rb_eventBitfield):
                    // Passing this name overwrites INPUT_VALUE with EVENT_BITFIELDS in the same
                    // PushConfig field, so the two choices exclude each other in the stored data.
                    if (daliInstance.PushConfig.BmsSignal == DaliBmsSignalPush.EVENT_BITFIELDS)
                    {
                        /// meaning parameter content is the same 
                        return false;
                    }
                    daliInstance.PushConfig.BmsSignal = DaliBmsSignalPush.EVENT_BITFIELDS;
                    break;
                /* Absolute input BMS signal */
                case nameof(rb_percentage):
                    // The absolute-input signal choices follow the same fixed-value pattern,
                    // writing into AbsolutConfig instead of PushConfig.
                    if (daliInstance.AbsolutConfig.BmsSignal == DaliBmsSignalAbs.PERCENTAGE)
                    {
                        /// meaning parameter content is the same 
                        return false;
                    }
                    daliInstance.AbsolutConfig.BmsSignal = DaliBmsSignalAbs.PERCENTAGE;
                    break;
                case nameof(rb_absValue):
                    if (daliInstance.AbsolutConfig.BmsSignal == DaliBmsSignalAbs.ABSOLUTE_VALUE)
                    {
                        /// meaning parameter content is the same 
                        return false;
                    }
                    daliInstance.AbsolutConfig.BmsSignal = DaliBmsSignalAbs.ABSOLUTE_VALUE;
                    break;
                case nameof(nb_eventTime):
                    // The numeric value is cast to int for both the test and the store, so any
                    // fraction is dropped before comparing. A value of 12.9 against a stored 12
                    // compares equal and returns false. The result lands in
                    // PushConfig.BmsBitEventTime.
                    if (daliInstance.PushConfig.BmsBitEventTime == (int)nb_eventTime.Value)
                    {
                        /// meaning parameter content is the same 
                        return false;
                    }
                    daliInstance.PushConfig.BmsBitEventTime = (int)nb_eventTime.Value;
                    break;
                /* Instance Options */
                /* Occupancy sensor instance options */
                case nameof(rb_instOccEvOccupiedYes):
                    // Occupancy event settings use the Yes/No pattern on OccConfig flags: the Yes
                    // button stores Checked, and the No button stores !Checked into the same flag.
                    if (daliInstance.OccConfig.OccEvEnabled == rb_instOccEvOccupiedYes.Checked)
                    {
                        /// meaning parameter content is the same 
                        return false;
                    }
                    daliInstance.OccConfig.OccEvEnabled = rb_instOccEvOccupiedYes.Checked;
                    break;
                case nameof(rb_instOccEvOccupiedNo):
                    // With rb_instOccEvOccupiedNo checked, !Checked is false, so OccEvEnabled
                    // becomes false. This matches what the Yes button stores once it is unchecked.
                    if (daliInstance.OccConfig.OccEvEnabled == !rb_instOccEvOccupiedNo.Checked)
                    {
                        /// meaning parameter content is the same 
                        return false;
                    }
                    daliInstance.OccConfig.OccEvEnabled = !rb_instOccEvOccupiedNo.Checked;
                    break;
                case nameof(rb_instOccEvVacantYes):
                    // The vacant, repeat, movement and no-movement pairs below repeat this Yes/No
                    // shape, each writing its own OccConfig flag.
                    if (daliInstance.OccConfig.VacantEvEnabled == rb_instOccEvVacantYes.Checked)
                    {
                        /// meaning parameter content is the same 
                        return false;
                    }
                    daliInstance.OccConfig.VacantEvEnabled = rb_instOccEvVacantYes.Checked;
                    break;
                case nameof(rb_instOccEvVacantNo):
                    if (daliInstance.OccConfig.VacantEvEnabled == !rb_instOccEvVacantNo.Checked)
                    {
                        /// meaning parameter content is the same 
                        return false;
                    }
                    daliInstance.OccConfig.VacantEvEnabled = !rb_instOccEvVacantNo.Checked;
                    break;
                case nameof(rb_instOccEvRepeatYes):
                    if (daliInstance.OccConfig.RepeatEvEnabled == rb_instOccEvRepeatYes.Checked)
                    {
                        /// meaning parameter content is the same 
                        return false;
                    }
                    daliInstance.OccConfig.RepeatEvEnabled = rb_instOccEvRepeatYes.Checked;
                    break;
                case nameof(rb_instOccEvRepeatNo):
                    if (daliInstance.OccConfig.RepeatEvEnabled == !rb_instOccEvRepeatNo.Checked)
                    {
                        /// meaning parameter content is the same 
                        return false;
                    }
                    daliInstance.OccConfig.RepeatEvEnabled = !rb_instOccEvRepeatNo.Checked;
                    break;
                case nameof(rb_instOccEvMovYes):
                    if (daliInstance.OccConfig.MovementEvEnabled == rb_instOccEvMovYes.Checked)
                    {
                        /// meaning parameter content is the same 
                        return false;
                    }
                    daliInstance.OccConfig.MovementEvEnabled = rb_instOccEvMovYes.Checked;
                    break;
                case nameof(rb_instOccEvMovNo):
                    if (daliInstance.OccConfig.MovementEvEnabled == !rb_instOccEvMovNo.Checked)
                    {
                        /// meaning parameter content is the same 
                        return false;
                    }
                    daliInstance.OccConfig.MovementEvEnabled = !rb_instOccEvMovNo.Checked;
                    break;
                case nameof(rb_instOccEvNoMovYes):
                    if (daliInstance.OccConfig.NoMovementEvEnabled == rb_instOccEvNoMovYes.Checked)
                    {
                        /// meaning parameter content is the same 
                        return false;
                    }
                    daliInstance.OccConfig.NoMovementEvEnabled = rb_instOccEvNoMovYes.Checked;
                    break;
                case nameof(rb_instOccEvNoMovNo):
                    if (daliInstance.OccConfig.NoMovementEvEnabled == !rb_instOccEvNoMovNo.Checked)
                    {
                        /// meaning parameter content is the same 
                        return false;
                    }
                    daliInstance.OccConfig.NoMovementEvEnabled = !rb_instOccEvNoMovNo.Checked;
                    break;
                case nameof(nb_instOccHoldtime):
                    // The hold, report and dead times go into OccConfig as ints after the same
                    // truncating cast used for the other numeric fields.
                    if (daliInstance.OccConfig.HoldTime == (int)nb_instOccHoldtime.Value)
                    {
                        /// meaning parameter content is the same 
                        return false;
                    }
                    daliInstance.OccConfig.HoldTime = (int)nb_instOccHoldtime.Value;
                    break;

                case nameof(cb_instOccHoldtimeDis):
                    // The checkbox marks the hold time as disabled, so its state is stored
                    // inverted into HoldTimeEnabled: checked gives false, and unchecked gives
                    // true. The comparison uses the same inversion, so an unchanged box returns
                    // false.
                    if (daliInstance.OccConfig.HoldTimeEnabled == !cb_instOccHoldtimeDis.Checked)
                    {
                        /// meaning parameter content is the same 
                        return false;
                    }
                    daliInstance.OccConfig.HoldTimeEnabled = !cb_instOccHoldtimeDis.Checked;
                    break;
                case nameof(nb_instOccReporttime):
                    // The report time value and its disable checkbox below are independent fields,
                    // so changing one never alters the other.
                    if (daliInstance.OccConfig.ReportTime == (int)nb_instOccReporttime.Value)
                    {
                        /// meaning parameter content is the same 
                        return false;
                    }
                    daliInstance.OccConfig.ReportTime = (int)nb_instOccReporttime.Value;
                    break;

                case nameof(cb_instOccReporttimeDis):
                    // Uses the same inversion as the hold-time checkbox: a checked disable box
                    // stores ReportTimeEnabled as false.
                    if (daliInstance.OccConfig.ReportTimeEnabled == !cb_instOccReporttimeDis.Checked)
                    {
                        /// meaning parameter content is the same 
                        return false;
                    }
                    daliInstance.OccConfig.ReportTimeEnabled = !cb_instOccReporttimeDis.Checked;
                    break;

                case nameof(nb_instOccDeadtime):
                    // DeadTime follows the int-cast compare-then-store pattern; a fractional entry
                    // is truncated, as in the example above.
                    if (daliInstance.OccConfig.DeadTime == (int)nb_instOccDeadtime.Value)
                    {
                        /// meaning parameter content is the same 
                        return false;
                    }
                    daliInstance.OccConfig.DeadTime = (int)nb_instOccDeadtime.Value;
                    break;
                case nameof(nb_transitionTime):
                    // TransitionTime is stored in OccConfig. Its control name is not in
                    // AreParametersModified, so this edit never sets ModifiedToSend.
                    if (daliInstance.OccConfig.TransitionTime == (int)nb_transitionTime.Value)
                    {
                        /// meaning parameter content is the same 
                        return false;
                    }
                    daliInstance.OccConfig.TransitionTime = (int)nb_transitionTime.Value;
                    break;
                /* Light sensor instance options */
                case nameof(rb_instLightEvIllumYes):
                    // The light sensor options repeat the same patterns against LightConfig: a
                    // Yes/No pair for the illumination event, an inverted disable checkbox for the
                    // report time, and int-cast numeric values.
                    if (daliInstance.LightConfig.IlumEvEnabled == rb_instLightEvIllumYes.Checked)
                    {
                        /// meaning parameter content is the same 
                        return false;
                    }
                    daliInstance.LightConfig.IlumEvEnabled = rb_instLightEvIllumYes.Checked;
                    break;
                case nameof(rb_instLightEvIllumNo):
                    if (daliInstance.LightConfig.IlumEvEnabled == !rb_instLightEvIllumNo.Checked)
                    {
                        /// meaning parameter content is the same 
                        return false;
                    }
                    daliInstance.LightConfig.IlumEvEnabled = !rb_instLightEvIllumNo.Checked;
                    break;
                case nameof(nb_instLightReporttime):
                    if (daliInstance.LightConfig.ReportTime == (int)nb_instLightReporttime.Value)
                    {
                        /// meaning parameter content is the same 
                        return false;
                    }
                    daliInstance.LightConfig.ReportTime = (int)nb_instLightReporttime.Value;
                    break;
                case nameof(cb_instLightReporttimeDis):
                    // A checked cb_instLightReporttimeDis stores LightConfig.ReportTimeEnabled as
                    // false. An unchecked box stores true.
                    if (daliInstance.LightConfig.ReportTimeEnabled == !cb_instLightReporttimeDis.Checked)
                    {
                        /// meaning parameter content is the same 
                        return false;
                    }
                    daliInstance.LightConfig.ReportTimeEnabled = !cb_instLightReporttimeDis.Checked;
                    break;
                case nameof(nb_instLightDeadtime):
                    if (daliInstance.LightConfig.DeadTime == (int)nb_instLightDeadtime.Value)
                    {
                        /// meaning parameter content is the same 
                        return false;
                    }
                    daliInstance.LightConfig.DeadTime = (int)nb_instLightDeadtime.Value;
                    break;
                case nameof(nb_instLightHys):
                    // Hysteresis and its minimum are stored independently, and no ordering between
                    // them is checked here.
                    if (daliInstance.LightConfig.Hysteresis == (int)nb_instLightHys.Value)
                    {
                        /// meaning parameter content is the same 
                        return false;
                    }
                    daliInstance.LightConfig.Hysteresis = (int)nb_instLightHys.Value;
                    break;
                case nameof(nb_instLightHysMin):
                    if (daliInstance.LightConfig.HysteresisMin == (int)nb_instLightHysMin.Value)
                    {
                        /// meaning parameter content is the same 
                        return false;
                    }
                    daliInstance.LightConfig.HysteresisMin = (int)nb_instLightHysMin.Value;
                    break;
                /* Absolute input instance options */
                case nameof(rb_instAbsEvPosYes):
                    // The absolute input options write into AbsolutConfig, the same object the
                    // absolute BMS signal buttons above update.
                    if (daliInstance.AbsolutConfig.PositionEvEnabled == rb_instAbsEvPosYes.Checked)
                    {
                        /// meaning parameter content is the same 
                        return false;
                    }
                    daliInstance.AbsolutConfig.PositionEvEnabled = rb_instAbsEvPosYes.Checked;
                    break;
                case nameof(rb_instAbsEvPosNo):
                    if (daliInstance.AbsolutConfig.PositionEvEnabled == !rb_instAbsEvPosNo.Checked)
                    {
                        /// meaning parameter content is the same 
                        return false;
                    }
                    daliInstance.AbsolutConfig.PositionEvEnabled = !rb_instAbsEvPosNo.Checked;
                    break;
                case nameof(nb_instAbsDeadTime):
                    // DeadTime is compared and stored as float, unlike the int fields. The control
                    // value is converted to float on both sides, so a fraction is kept: 0.5 stays
                    // 0.5, where the int cast would give 0. Equality is exact on the converted
                    // values.
                    if (daliInstance.AbsolutConfig.DeadTime == (float)nb_instAbsDeadTime.Value)
                    {
                        /// meaning parameter content is the same 
                        return false;
                    }
                    daliInstance.AbsolutConfig.DeadTime = (float)nb_instAbsDeadTime.Value;
                    break;
                case nameof(nb_instAbsReportTime):
                    // ReportTime goes back to the int cast, so a fraction entered here is
                    // truncated, unlike the dead time just above.
                    if (daliInstance.AbsolutConfig.ReportTime == (int)nb_instAbsReportTime.Value)
                    {
                        /// meaning parameter content is the same 
                        return false;
                    }
                    daliInstance.AbsolutConfig.ReportTime = (int)nb_instAbsReportTime.Value;
                    break;
                case nameof(cb_instAbsReportTimeDis):
                    // The disable checkbox is inverted into ReportTimeEnabled, as for the
                    // occupancy and light report times.
                    if (daliInstance.AbsolutConfig.ReportTimeEnabled == !cb_instAbsReportTimeDis.Checked)
                    {
                        /// meaning parameter content is the same 
                        return false;
                    }
                    daliInstance.AbsolutConfig.ReportTimeEnabled = !cb_instAbsReportTimeDis.Checked;
                    break;
                /* Push button instance options */
                case nameof(rb_instPushEvButRelYes):
                    // The push button event flags use the Yes/No pattern against PushConfig, one
                    // pair per event: release, press, short, double, long-press start, long-press
                    // repeat, long-press stop and stuck.
                    if (daliInstance.PushConfig.ButtonReleaseEvEnabled == rb_instPushEvButRelYes.Checked)
                    {
                        /// meaning parameter content is the same 
                        return false;
                    }
                    daliInstance.PushConfig.ButtonReleaseEvEnabled = rb_instPushEvButRelYes.Checked;
                    break;
                case nameof(rb_instPushEvButRelNo):
                    if (daliInstance.PushConfig.ButtonReleaseEvEnabled == !rb_instPushEvButRelNo.Checked)
                    {
                        /// meaning parameter content is the same 
                        return false;
                    }
                    daliInstance.PushConfig.ButtonReleaseEvEnabled = !rb_instPushEvButRelNo.Checked;
                    break;
                case nameof(rb_instPushEvButPressYes):
                    if (daliInstance.PushConfig.ButtonPressedEvEnabled == rb_instPushEvButPressYes.Checked)
                    {
                        /// meaning parameter content is the same 
                        return false;
                    }
                    daliInstance.PushConfig.ButtonPressedEvEnabled = rb_instPushEvButPressYes.Checked;
                    break;
                case nameof(rb_instPushEvButPressNo):
                    if (daliInstance.PushConfig.ButtonPressedEvEnabled == !rb_instPushEvButPressNo.Checked)
                    {
                        /// meaning parameter content is the same 
                        return false;
                    }
                    daliInstance.PushConfig.ButtonPressedEvEnabled = !rb_instPushEvButPressNo.Checked;
                    break;
                case nameof(rb_instPushEvShortPressYes):
                    if (daliInstance.PushConfig.ShortPressEvEnabled == rb_instPushEvShortPressYes.Checked)
                    {
                        /// meaning parameter content is the same 
                        return false;
                    }
                    daliInstance.PushConfig.ShortPressEvEnabled = rb_instPushEvShortPressYes.Checked;
                    break;
                case nameof(rb_instPushEvShortPressNo):
                    if (daliInstance.PushConfig.ShortPressEvEnabled == !rb_instPushEvShortPressNo.Checked)
                    {
                        /// meaning parameter content is the same 
                        return false;
                    }
                    daliInstance.PushConfig.ShortPressEvEnabled = !rb_instPushEvShortPressNo.Checked;
                    break;
                case nameof(rb_instPushEvDblPressYes):
                    if (daliInstance.PushConfig.DoublePressEvEnabled == rb_instPushEvDblPressYes.Checked)
                    {
                        /// meaning parameter content is the same 
                        return false;
                    }
                    daliInstance.PushConfig.DoublePressEvEnabled = rb_instPushEvDblPressYes.Checked;
                    break;
                case nameof(rb_instPushEvDblPressNo):
                    if (daliInstance.PushConfig.DoublePressEvEnabled == !rb_instPushEvDblPressNo.Checked)
                    {
                        /// meaning parameter content is the same 
                        return false;
                    }
                    daliInstance.PushConfig.DoublePressEvEnabled = !rb_instPushEvDblPressNo.Checked;
                    break;
                case nameof(rb_instPushEvLngPressStartYes):
                    // The long-press start, repeat and stop flags are separate PushConfig fields,
                    // so each pair can be enabled or disabled without affecting the others.
                    if (daliInstance.PushConfig.LongPressStartEvEnabled == rb_instPushEvLngPressStartYes.Checked)
                    {
                        /// meaning parameter content is the same 
                        return false;
                    }
                    daliInstance.PushConfig.LongPressStartEvEnabled = rb_instPushEvLngPressStartYes.Checked;
                    break;
                case nameof(rb_instPushEvLngPressStartNo):
                    if (daliInstance.PushConfig.LongPressStartEvEnabled == !rb_instPushEvLngPressStartNo.Checked)
                    {
                        /// meaning parameter content is the same 
                        return false;
                    }
                    daliInstance.PushConfig.LongPressStartEvEnabled = !rb_instPushEvLngPressStartNo.Checked;
                    break;
                case nameof(rb_instPushEvLngPressRptYes):
                    if (daliInstance.PushConfig.LongPressRptEvEnabled == rb_instPushEvLngPressRptYes.Checked)
                    {
                        /// meaning parameter content is the same 
                        return false;
                    }
                    daliInstance.PushConfig.LongPressRptEvEnabled = rb_instPushEvLngPressRptYes.Checked;
                    break;
                case nameof(rb_instPushEvLngPressRptNo):
                    if (daliInstance.PushConfig.LongPressRptEvEnabled == !rb_instPushEvLngPressRptNo.Checked)
                    {
                        /// meaning parameter content is the same 
                        return false;
                    }
                    daliInstance.PushConfig.LongPressRptEvEnabled = !rb_instPushEvLngPressRptNo.Checked;
                    break;
                case nameof(rb_instPushEvPressStopYes):
                    if (daliInstance.PushConfig.LongPressStopEvEnabled == rb_instPushEvPressStopYes.Checked)
                    {
                        /// meaning parameter content is the same 
                        return false;
                    }
                    daliInstance.PushConfig.LongPressStopEvEnabled = rb_instPushEvPressStopYes.Checked;
                    break;
                case nameof(rb_instPushEvPressStopNo):
                    if (daliInstance.PushConfig.LongPressStopEvEnabled == !rb_instPushEvPressStopNo.Checked)
                    {
                        /// meaning parameter content is the same 
                        return false;
                    }
                    daliInstance.PushConfig.LongPressStopEvEnabled = !rb_instPushEvPressStopNo.Checked;
                    break;
                case nameof(rb_instPushEvStuckYes):
                    // The stuck event flag is kept apart from StuckTime below. Disabling the event
                    // leaves the stored time as it was.
                    if (daliInstance.PushConfig.ButtonStuckEvEnabled == rb_instPushEvStuckYes.Checked)
                    {
                        /// meaning parameter content is the same 
                        return false;
                    }
                    daliInstance.PushConfig.ButtonStuckEvEnabled = rb_instPushEvStuckYes.Checked;
                    break;
                case nameof(rb_instPushEvStuckNo):
                    if (daliInstance.PushConfig.ButtonStuckEvEnabled == !rb_instPushEvStuckNo.Checked)
                    {
                        /// meaning parameter content is the same 
                        return false;
                    }
                    daliInstance.PushConfig.ButtonStuckEvEnabled = !rb_instPushEvStuckNo.Checked;
                    break;
                case nameof(nb_shortTime):
                    // The push button timings are stored as ints after truncation. Each is
                    // compared first, so an unchanged value returns false.
                    if (daliInstance.PushConfig.ShortTime == (int)nb_shortTime.Value)
                    {
                        /// meaning parameter content is the same 
                        return false;
                    }
                    daliInstance.PushConfig.ShortTime = (int)nb_shortTime.Value;
                    break;
                case nameof(nb_doubleTime):
                    // DoubleTime, RepeatTime and StuckTime below follow the same int
                    // compare-then-store pattern, each writing its own PushConfig field.
                    if (daliInstance.PushConfig.DoubleTime == (int)nb_doubleTime.Value)
                    {
                        /// meaning parameter content is the same 
                        return false;
                    }
                    daliInstance.PushConfig.DoubleTime = (int)nb_doubleTime.Value;
                    break;
                case nameof(nb_repeatTime):
                    if (daliInstance.PushConfig.RepeatTime == (int)nb_repeatTime.Value)
                    {
                        /// meaning parameter content is the same 
                        return false;
                    }
                    daliInstance.PushConfig.RepeatTime = (int)nb_repeatTime.Value;
                    break;
                case nameof(nb_stuckTime):
                    if (daliInstance.PushConfig.StuckTime == (int)nb_stuckTime.Value)
                    {
                        /// meaning parameter content is the same 
                        return false;
                    }
                    daliInstance.PushConfig.StuckTime = (int)nb_stuckTime.Value;
                    break;
            }
            // Reached only when a value changed or no case matched. Assigning the working object
            // back into the same slot makes the edit, together with the ModifiedToSend flag, take
            // effect in _portList. Every early return above skips this step.
            _portList[portIndex].InputDeviceList[inputDev].Instances[idxInstance] = daliInstance;
            // true tells the caller that the stored instance was replaced, even when no case
            // matched the name.
            return true;
        }

        /// <summary>
        /// Tells whether the parameter edited in the named control has to be sent to the device
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        private bool AreParametersModified(string name)
        {
            // Plain string literals do not follow a renamed control the way nameof does in
            // SaveInstanceInformation. A rename must therefore be made here too, or the flag stops
            // being set for that control. A null name matches no case and gives false.
            switch (name)
            {
                // The occupancy, light, absolute and push button names listed here mirror cases in
                // SaveInstanceInformation, so those edits both change a field and mark the
                // instance for sending.
                case "rb_instOccEvOccupiedYes":
                case "rb_instOccEvOccupiedNo":
                case "rb_instOccEvVacantYes":
                case "rb_instOccEvVacantNo":
                case "rb_instOccEvRepeatYes":
                case "rb_instOccEvRepeatNo":
                case "rb_instOccEvMovYes":
                case "rb_instOccEvMovNo":
                case "rb_instOccEvNoMovYes":
                case "rb_instOccEvNoMovNo":
                case "nb_instOccHoldtime":
                case "cb_instOccHoldtimeDis":
                case "nb_instOccReporttime":
                case "cb_instOccReporttimeDis":
                case "nb_instOccDeadtime":
                case "rb_instLightEvIllumYes":
                case "rb_instLightEvIllumNo":
                case "nb_instLightReporttime":
                case "cb_instLightReporttimeDis":
                case "nb_instLightDeadtime":
                case "nb_instLightHys":
                case "nb_instLightHysMin":
                case "rb_instAbsEvPosYes":
                case "rb_instAbsEvPosNo":
                case "nb_instAbsReportTime":
                case "cb_instAbsReportTimeDis":
                case "nb_instAbsDeadTime":
                // The active Yes/No pair is listed, while the instance type, number and
                // description controls are not. Toggling the active state marks the instance, but
                // renaming it does not.
                case "rb_instActiveYes":
                case "rb_instActiveNo":
                case "rb_instPushEvButRelYes":
                case "rb_instPushEvButRelNo":
                case "rb_instPushEvButPressYes":
                case "rb_instPushEvButPressNo":
                case "rb_instPushEvShortPressYes":
                case "rb_instPushEvShortPressNo":
                case "rb_instPushEvDblPressYes":
                case "rb_instPushEvDblPressNo":
                case "rb_instPushEvLngPressStartYes":
                case "rb_instPushEvLngPressStartNo":
                case "rb_instPushEvLngPressRptYes":
                case "rb_instPushEvLngPressRptNo":
                case "rb_instPushEvPressStopYes":
                case "rb_instPushEvPressStopNo":
                case "rb_instPushEvStuckYes":
                case "rb_instPushEvStuckNo":
                case "nb_shortTime":
                case "nb_doubleTime":
                case "nb_repeatTime":
                case "nb_stuckTime":
                // From here on, the names belong to ECG and colour controls.
                // SaveInstanceInformation has no case for them, so when passed there they only
                // raise ModifiedToSend and lead to the write-back, with no parameter changed.
                case "nb_ecgMinLevel":
                case "nb_ecgMaxLevel":
                case "nb_ecgPowerLevel":
                case "nb_ecgSysFail":
                case "cb_ecgFadeRate":
                case "cb_ecgFadeTime":
                case "cb_pwrOnDisabled":
                case "cb_failLvlDisabled":
                case "cb_ecgDimmingCurve":
                case "cb_ecgFastFadeTRange":
                case "nb_ecgBurnTime":
                case "rb_autoBurnInON":
                case "nb_ecgProlongTime":
                case "nb_ecgDurationTest":
                case "nb_ecgFunctionTest":
                case "nb_ecgTestExecutionTout":
                case "nb_ecgEmergLevel":
                case "rb_ecgAutoTestEnabled":
                case "rb_ecgAutoTestDisabled":
                case "rb_emgLevelYes":
                case "rb_emgLevelNo":
                case "tb_colourPowerOn":
                case "tb_systemFailColour":
                case "tb_minMaxColourChange":
                case "nb_colourFadingTime":
                case "cb_colourChangingFadingTime":
                case "rb_powerOnLastValueColour":
                case "rb_powerOnColour":
                case "rb_transactionsActiveColour":
                case "rb_transactionsInactiveColour":
                case "nb_powerOnColour":
                case "nb_systemFailColour":
                case "nb_MinColourRange":
                case "nb_maxColourRange":
                    // Every listed name shares this single return through case fall-through.
                    // Adding a name means adding one more case label above it.
                    return true;
            }
            // Any other name, including the BMS signal, event time and transition time controls,
            // ends here and leaves ModifiedToSend untouched.
            return false;
        }
    }
}
