/*
 * Turns a signal spec index into the three texts of a grid row: a group prefix, a signal name and
 * an allowed-values hint. Three parallel switches produce these texts, and they must list the same
 * indexes for a row's label and hint to match. The rest of the class plugs the project into the
 * shared framework. RecreateSignals snapshots the MbsObject and OcppObject lists, rebuilds them
 * from the charger list and working mode, and copies each row's enabled flag back. The grid
 * helpers validate cells by column side, set row visibility and draw charger borders, and they
 * rely on both object lists sharing row positions.
 */
using QuameTix.Protocols.MB.Internal;
using QuameTix.Protocols.OCPP;
using DeviceId;
using System;
using System.Collections.Generic;
using System.IO.Compression;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Serialization;
using QuameTix.Protocols.MB;
using static QuameTix.JalvirixUtils.VersioningUtils;
using System.Management;
using ClosedXML.Excel;
using System.Drawing;
using RestSharp;
using MetroFramework.Controls;

namespace QuameTix.Projects
{
    public partial class JalvirixProjectMBSOCPP : IntesisProject
    {
        /// <summary>
        /// Returns the help text for the "allowed values" column of a signal. An empty string means
        /// the signal has no enumerated values, such as a free number, an identifier or a
        /// timestamp. Indexes that are not listed also fall through to the empty string.
        /// </summary>
        private string GetAllowedValues(int signalSpecIndex)
        {
            // Each case returns a literal, so the result depends only on signalSpecIndex and never
            // on project state, the charger list or the working mode. Calling it twice with the
            // same index always gives the same text. The explicit empty-string cases return
            // exactly what the default case would. They serve as a list of the indexes that were
            // considered and have no code table.
            switch (signalSpecIndex)
            {
                // The heartbeat is a handshake. The BMS writes 1, and the gateway clears it to 0,
                // so a value that stays at 1 shows the gateway is not answering.
                case (int)eCpAllowedVal.eSignalSpecIndex_Hearbeat:
                    // This is the only result written as a free-text sentence. Every other
                    // non-empty result uses the "n = Label; " pattern, so any code that splits
                    // hints on "; " or " = " would get one unbroken piece here.
                    return "BMS should set to 1 periodically and gateway will set to 0 to check communication is open";
                // The six clock fields, from seconds through year, hold plain numbers such as 59
                // or 12. None of them has a code list, so all six return empty.
                case (int)eCpAllowedVal.eSignalSpecIndex_Seconds: //SECOND
                    return "";
                case (int)eCpAllowedVal.eSignalSpecIndex_Minutes: //MINUTE
                    return "";
                case (int)eCpAllowedVal.eSignalSpecIndex_Hour: //HOUR
                    return "";
                case (int)eCpAllowedVal.eSignalSpecIndex_Day: //DAY
                    return "";
                case (int)eCpAllowedVal.eSignalSpecIndex_Month: //MONTH
                    return "";
                case (int)eCpAllowedVal.eSignalSpecIndex_Year: //YEAR
                    return "";
                // This is a two-state register. 0 reads as OK and 1 as Communication Error. Any
                // other number has no label in the hint.
                case (int)eCpAllowedVal.eSignalSpecIndex_ChargerStatus: //Charger Communication status
                    return "0 = OK; 1 = Communication Error";
                // Charge box serial number, charge point serial number, vendor and model are
                // identifiers or text. They are not codes, so all four give an empty hint.
                case (int)eCpAllowedVal.eSignalSpecIndex_ChargerId: //Charge Box Serial Number
                    return "";
                case (int)eCpAllowedVal.eSignalSpecIndex_SerialNumber: //Charge Point Serial Number
                    return "";
                case (int)eCpAllowedVal.eSignalSpecIndex_Vendor: //Charge Point Vendor
                    return "";
                case (int)eCpAllowedVal.eSignalSpecIndex_Model: //Charge Point Model
                    return "";
                // Every "...Flag" register follows the same request pattern. The BMS sets 1 to ask
                // for an operation, and 0 means nothing is pending.
                case (int)eCpAllowedVal.eSignalSpecIndex_AuthorizationFlag://Authorization Flag
                    return "0 = No operation pending; 1 = Operation pending";
                // The id tag register holds the tag value itself. It has no fixed set of values,
                // so its hint stays empty.
                case (int)eCpAllowedVal.eSignalSpecIndex_IdTag_Authorization://Id Tag Authorization
                    return "";
                // Every "...Processed" register reports completion back to the BMS, with 1 once
                // the gateway has handled the request.
                case (int)eCpAllowedVal.eSignalSpecIndex_AuthorizationProcessed://Authorization processed
                    return "0 = Not processed; 1 = Processed";
                // The parent id tag and expiration date of an authorization hold an identifier and
                // a date, not a code, so neither gets a value list.
                case (int)eCpAllowedVal.eSignalSpecIndex_AuthorizationParentIdTag://Parent Id Tag
                    return "";
                case (int)eCpAllowedVal.eSignalSpecIndex_AuthorizationExpirDate://Expiration Date
                    return "";
                // The same five-code status list, 0 to 4, is returned here, for the Start and Stop
                // Transaction authorization results and for the Send Local List entry status. A
                // value of 2 reads as Expired in all four places. A change to the codes in one of
                // them leaves the other three showing the old list.
                case (int)eCpAllowedVal.eSignalSpecIndex_AuthorizationResult:
                    return "0 = Accepted; 1 = Blocked; 2 = Expired; 3 = Invalid; 4 = Concurrent Transaction";
                case (int)eCpAllowedVal.eSignalSpecIndex_StartTransactionFlag://Start Transaction Flag
                    return "0 = No operation pending; 1 = Operation pending";
                // The Start Transaction inputs are connector, id tag, meter value, reservation id
                // and timestamp. They are numbers, identifiers or a time, so each one returns an
                // empty hint.
                case (int)eCpAllowedVal.eSignalSpecIndex_StartTransaction_ConnectorId://Connector ID
                    return "";
                case (int)eCpAllowedVal.eSignalSpecIndex_StartTransaction_IdTag://Id Tag
                    return "";
                case (int)eCpAllowedVal.eSignalSpecIndex_StartTransaction_MeterValue://Meter Value
                    return "";
                case (int)eCpAllowedVal.eSignalSpecIndex_StartTransaction_ReservationId://Reservation ID
                    return "";
                case (int)eCpAllowedVal.eSignalSpecIndex_StartTransaction_Timestamp://Timestamp
                    return "";
                // This is the start-side counterpart of the authorization processed register and
                // uses the same two codes. The Stop Transaction group further down has a third
                // copy.
                case (int)eCpAllowedVal.eSignalSpecIndex_StartTransactionProcessed://Start Transaction Processed
                    return "0 = Not processed; 1 = Processed";
                case (int)eCpAllowedVal.eSignalSpecIndex_StartTransaction_AuthorizationParentIdTag://Parent Id Tag
                    return "";
                case (int)eCpAllowedVal.eSignalSpecIndex_StartTransaction_AuthorizationExpirDate://Expiration Date
                    return "";
                // The authorization outcome that comes with a start transaction uses the same 0 to
                // 4 list as the standalone authorization group. For example, 3 reads as Invalid in
                // both.
                case (int)eCpAllowedVal.eSignalSpecIndex_StartTransaction_AuthorizationResult://Authorization result
                    return "0 = Accepted; 1 = Blocked; 2 = Expired; 3 = Invalid; 4 = Concurrent Transaction";
                case (int)eCpAllowedVal.eSignalSpecIndex_StartTransaction_TransactionId://Transaction ID
                    return "";
                case (int)eCpAllowedVal.eSignalSpecIndex_StopTransactionFlag://Stop Transaction Flag
                    return "0 = No operation pending; 1 = Operation pending";
                case (int)eCpAllowedVal.eSignalSpecIndex_StopTransaction_IdTag://Id Tag
                    return "";
                case (int)eCpAllowedVal.eSignalSpecIndex_StopTransaction_MeterValue://Meter Value
                    return "";
                case (int)eCpAllowedVal.eSignalSpecIndex_StopTransaction_Timestamp://Timestamp
                    return "";
                case (int)eCpAllowedVal.eSignalSpecIndex_StopTransaction_TransactionId://Transaction ID
                    return "";
                case (int)eCpAllowedVal.eSignalSpecIndex_StopTransaction_Reason://Reason
                    // There are eleven stop reasons, numbered 0 to 10. For example, 2 in this
                    // register reads as EVDisconnected, 6 as PowerLoss and 10 as UnlockCommand. A
                    // value above 10 has no label.
                    return "0 = DeAuthorized; 1 = EmergencyStop; 2 = EVDisconnected; 3 = HardReset; 4 = Local; 5 = Other; 6 = PowerLoss; 7 = Reboot; 8 = Remove; 9 = SoftReset; 10 = UnlockCommand";
                case (int)eCpAllowedVal.eSignalSpecIndex_StopTransactionProcessed://Stop Transaction Processed
                    return "0 = Not processed; 1 = Processed";
                case (int)eCpAllowedVal.eSignalSpecIndex_StopTransaction_AuthorizationParentIdTag://Parent Id Tag
                    return "";
                case (int)eCpAllowedVal.eSignalSpecIndex_StopTransaction_AuthorizationExpirDate://Expiration Date
                    return "";
                case (int)eCpAllowedVal.eSignalSpecIndex_StopTransaction_AuthorizationResult://Authorization result
                    return "0 = Accepted; 1 = Blocked; 2 = Expired; 3 = Invalid; 4 = ConcurrentTransaction";
                case (int)eCpAllowedVal.eSignalSpecIndex_CancelReservationFlag://Cancel Reservation Flag
                    return "0 = No operation pending; 1 = Operation pending";
                case (int)eCpAllowedVal.eSignalSpecIndex_CancelReservation_ReservationId://Reservation ID
                    return "";
                case (int)eCpAllowedVal.eSignalSpecIndex_CancelReservation_Result://Result
                    // This is a two-code result where 0 means accepted and 1 means rejected. The
                    // same pair is returned for the Clear Cache, Remote Start and Remote Stop
                    // results below.
                    return "0 = Accepted; 1 = Rejected";
                case (int)eCpAllowedVal.eSignalSpecIndex_ClearCache_Flag://Clear Caché Flag
                    return "0 = No operation pending; 1 = Operation pending";
                case (int)eCpAllowedVal.eSignalSpecIndex_ClearCache_Result://Result
                    return "0 = Accepted; 1 = Rejected";
                case (int)eCpAllowedVal.eSignalSpecIndex_GetLocalListVersion_Flag://Get Local List Flag
                    return "0 = No operation pending; 1 = Operation pending";
                // The local list version is a plain number, so no code list applies and the hint
                // is empty.
                case (int)eCpAllowedVal.eSignalSpecIndex_GetLocalListVersion_Version://Version
                    return "";
                case (int)eCpAllowedVal.eSignalSpecIndex_ReserveNow_Flag://Reserve Now Flag
                    return "0 = No operation pending; 1 = Operation pending";
                // The Reserve Now inputs are connector, expiration date, id tag, parent id tag and
                // reservation id. They hold numbers, dates or identifiers, so none of them gets a
                // value list.
                case (int)eCpAllowedVal.eSignalSpecIndex_ReserveNow_ConnectorId://Connector ID
                    return "";
                case (int)eCpAllowedVal.eSignalSpecIndex_ReserveNow_ExpirationDate://Expiration Date
                    return "";
                case (int)eCpAllowedVal.eSignalSpecIndex_ReserveNow_IdTag://Id Tag
                    return "";
                case (int)eCpAllowedVal.eSignalSpecIndex_ReserveNow_ParentIdTag://Parent Id Tag
                    return "";
                case (int)eCpAllowedVal.eSignalSpecIndex_ReserveNow_ReservationId://Reservation ID
                    return "";
                // The result codes here are not consecutive (0, 1, 8, 9). They share one numbering
                // with the other result lists, so the same number means the same status across
                // registers.
                case (int)eCpAllowedVal.eSignalSpecIndex_ReserveNow_Result://Result of the request
                    // The labels are not written in numeric order, because 1 = Rejected comes
                    // last. Anyone reading the hint should match by number, not by position in the
                    // text.
                    return "0 = Accepted; 8 = Faulted; 9 = Occupied; 1 = Rejected";
                case (int)eCpAllowedVal.eSignalSpecIndex_Reset_Flag://Reset Flag
                    return "0 = No operation pending; 1 = Operation pending";
                case (int)eCpAllowedVal.eSignalSpecIndex_Reset_Result://Status
                    // The reset status returns an empty hint, unlike the Trigger Message and
                    // Remote Stop status registers. The grid therefore shows no code list for it.
                    return "";
                case (int)eCpAllowedVal.eSignalSpecIndex_SendLocalList_Flag://Send Local List Flag
                    return "0 = No operation pending; 1 = Operation pending";
                // Update types start at 1, not 0.
                case (int)eCpAllowedVal.eSignalSpecIndex_SendLocalList_UpdateType://Operation
                    return "1 = Add new entry; 2 = Delete entry; 3 = Modify entry";
                case (int)eCpAllowedVal.eSignalSpecIndex_SendLocalList_idTagInfo_Id://Id Tag
                    return "";
                case (int)eCpAllowedVal.eSignalSpecIndex_SendLocalList_idTagInfo_ParentIdTag://Parent Id Tag
                    return "";
                case (int)eCpAllowedVal.eSignalSpecIndex_SendLocalList_idTagInfo_ExpiryDate://Expiration Date
                    return "";
                case (int)eCpAllowedVal.eSignalSpecIndex_SendLocalList_idTagInfo_Status://Authorization Status
                    // Each local-list entry carries its own status using the 0 to 4 authorization
                    // list. An entry written with 1 reads as Blocked.
                    return "0 = Accepted; 1 = Blocked; 2 = Expired; 3 = Invalid; 4 = ConcurrentTransaction";
                // These codes are also sparse (0, 3, 8, 12) and come from the shared status
                // numbering.
                case (int)eCpAllowedVal.eSignalSpecIndex_SendLocalList_Result://Result of the request
                    return "0 = Accepted; 3 = NotSupported; 8 = Failed; 12 = VersionMismatch";
                case (int)eCpAllowedVal.eSignalSpecIndex_TriggerMessage_Flag://Trigger Message Flag
                    return "0 = No operation pending; 1 = Operation pending";
                case (int)eCpAllowedVal.eSignalSpecIndex_TriggerMessage_RequestedMessage://Requested Message
                    // There are six message types, numbered 0 to 5. For example, 3 selects
                    // Heartbeat and 5 selects StatusNotification. Values above 5 have no label.
                    return "0 = BootNotification; 1 = DiagnosticStatusNotification; 2 = FirmwareStatusNotification; 3 = Heartbeat; 4 = MeterValues; 5 = StatusNotification";
                case (int)eCpAllowedVal.eSignalSpecIndex_TriggerMessage_ConnectorId://Connector ID
                    // The connector for a triggered message is a plain number, so it has no list.
                    return "";
                // Code 11 means NotImplemented in the shared result numbering.
                case (int)eCpAllowedVal.eSignalSpecIndex_TriggerMessage_Result://Status
                    return "0 = Accepted; 1 = Rejected; 11 = NotImplemented";
                case (int)eCpAllowedVal.eSignalSpecIndex_RemoteStart_Flag://Remote Start Flag
                    return "0 = No operation pending; 1 = Operation pending";
                case (int)eCpAllowedVal.eSignalSpecIndex_RemoteStart_ConnectorId://Connector ID
                    return "";
                case (int)eCpAllowedVal.eSignalSpecIndex_RemoteStart_IdTag://Id Tag
                    return "";
                case (int)eCpAllowedVal.eSignalSpecIndex_RemoteStart_Result://Result of the request
                    return "0 = Accepted; 1 = Rejected";
                case (int)eCpAllowedVal.eSignalSpecIndex_RemoteStop_Flag://Remote Stop Flag
                    return "0 = No operation pending; 1 = Operation pending";
                case (int)eCpAllowedVal.eSignalSpecIndex_RemoteStop_TransactionId://Transaction ID
                    return "";
                case (int)eCpAllowedVal.eSignalSpecIndex_RemoteStop_Result://Status
                    return "0 = Accepted; 1 = Rejected";
                case (int)eCpAllowedVal.eSignalSpecIndex_UnlockConnector://Unlock Connector
                    // Unlock Connector has no value list. GetRegisterName puts it first in the
                    // per-connector block, so its row label carries a connector number.
                    return "";
                case (int)eCpAllowedVal.eSignalSpecIndex_ChangeAvailability_Availability://Availability
                    // 0 is Inoperative and 1 is Operative, so here 1, not 0, reads as the working
                    // state.
                    return "0 = Inoperative; 1 = Operative";
                // Connector status codes 0 to 8 follow the order of the OCPP 1.6 ChargePointStatus
                // values.
                case (int)eCpAllowedVal.eSignalSpecIndex_ConnectorStatus://status
                    // For example, a connector status of 2 reads as Charging and 7 as Unavailable.
                    // Values above 8 have no label.
                    return "0 = Available; 1 = Preparing; 2 = Charging; 3 = SuspendedEVSE; 4 = SuspendedEV; 5 = Finishing; 6 = Reserved; 7 = Unavailable; 8 = Faulted";
                // Error codes 0 to 15 follow the order of the OCPP 1.6 ChargePointErrorCode
                // values. NoError is 6, not 0.
                case (int)eCpAllowedVal.eSignalSpecIndex_ConnectorErrorCode://errorCode
                    return "0 = ConnectorLockFailure; 1 = EVCommunicationError; 2 = GroundFailure; 3 = HighTemperature; 4 = InternalError; 5 = LocalListConflict; 6 = NoError; 7 = OtherError; 8 = OverCurrentFailure; 9 = OverVoltage; 10 = PowerMeterFailure; 11 = PowerSwitchFailure; 12 = ReaderFailure; 13 = ResetFailure; 14 = UnderVoltage; 15 = WeakSignal";
                // The phase values L1 to L3 are raw numbers. Their unit comes from the single
                // Units register that follows each group of three, so reading a phase value
                // without its Units register leaves the scale unknown.
                case (int)eCpAllowedVal.eSignalSpecIndex_CurrentExportL1://L1 Current.Export
                    return "";
                case (int)eCpAllowedVal.eSignalSpecIndex_CurrentExportL2://L2 Current.Export
                    return "";
                case (int)eCpAllowedVal.eSignalSpecIndex_CurrentExportL3://L3 Current.Export
                    return "";
                // All "...Units" registers share one unit table from 0 to 15. For example, 1 means
                // kWh and 10 means A.
                case (int)eCpAllowedVal.eSignalSpecIndex_CurrentExportUnits://Current.Export.Units
                    // The same sixteen-entry unit string is repeated for every Units register
                    // below. Changing the table means editing each copy, and each copy is a
                    // separate literal.
                    return "0 = Wh; 1 = kWh; 2 = varh; 3 = kvarh; 4 = W; 5 = kW; 6 = VA; 7 = kVA; 8 = var; 9 = kvar; 10 = A; 11 = V; 12 = ºC; 13 = ºF; 14 = ºK; 15 = %";
                case (int)eCpAllowedVal.eSignalSpecIndex_CurrentImportL1://L1 Current.Import
                    return "";
                case (int)eCpAllowedVal.eSignalSpecIndex_CurrentImportL2://L2 Current.Import
                    return "";
                case (int)eCpAllowedVal.eSignalSpecIndex_CurrentImportL3://L3 Current.Import
                    return "";
                case (int)eCpAllowedVal.eSignalSpecIndex_CurrentImportUnits://Current.Import.Units
                    return "0 = Wh; 1 = kWh; 2 = varh; 3 = kvarh; 4 = W; 5 = kW; 6 = VA; 7 = kVA; 8 = var; 9 = kvar; 10 = A; 11 = V; 12 = ºC; 13 = ºF; 14 = ºK; 15 = %";
                case (int)eCpAllowedVal.eSignalSpecIndex_CurrentOfferedL1://L1 Current.Offered
                    return "";
                case (int)eCpAllowedVal.eSignalSpecIndex_CurrentOfferedL2://L2 Current.Offered
                    return "";
                case (int)eCpAllowedVal.eSignalSpecIndex_CurrentOfferedL3://L3 Current.Offered
                    return "";
                case (int)eCpAllowedVal.eSignalSpecIndex_CurrentOfferedUnits://Current.Offered.Units
                    return "0 = Wh; 1 = kWh; 2 = varh; 3 = kvarh; 4 = W; 5 = kW; 6 = VA; 7 = kVA; 8 = var; 9 = kvar; 10 = A; 11 = V; 12 = ºC; 13 = ºF; 14 = ºK; 15 = %";
                // Energy comes in Register and Interval forms for active and reactive, export and
                // import. That gives eight value registers, each followed by its own Units
                // register, and every one of those Units registers returns the shared unit table.
                case (int)eCpAllowedVal.eSignalSpecIndex_EnergyActiveExportRegister://Energy.Active.Export.Register
                    return "";
                case (int)eCpAllowedVal.eSignalSpecIndex_EnergyActiveExportRegisterUnits://Energy.Active.Export.Register.Units
                    return "0 = Wh; 1 = kWh; 2 = varh; 3 = kvarh; 4 = W; 5 = kW; 6 = VA; 7 = kVA; 8 = var; 9 = kvar; 10 = A; 11 = V; 12 = ºC; 13 = ºF; 14 = ºK; 15 = %";
                case (int)eCpAllowedVal.eSignalSpecIndex_EnergyActiveImportRegister://Energy.Active.Import.Register
                    return "";
                case (int)eCpAllowedVal.eSignalSpecIndex_EnergyActiveImportRegisterUnits://Energy.Active.Import.Register.Units
                    return "0 = Wh; 1 = kWh; 2 = varh; 3 = kvarh; 4 = W; 5 = kW; 6 = VA; 7 = kVA; 8 = var; 9 = kvar; 10 = A; 11 = V; 12 = ºC; 13 = ºF; 14 = ºK; 15 = %";
                case (int)eCpAllowedVal.eSignalSpecIndex_EnergyReactiveExportRegister://Energy.Reactive.Export.Register
                    return "";
                case (int)eCpAllowedVal.eSignalSpecIndex_EnergyReactiveExportRegisterUnits://Energy.Reactive.Export.Register.Units
                    return "0 = Wh; 1 = kWh; 2 = varh; 3 = kvarh; 4 = W; 5 = kW; 6 = VA; 7 = kVA; 8 = var; 9 = kvar; 10 = A; 11 = V; 12 = ºC; 13 = ºF; 14 = ºK; 15 = %";
                case (int)eCpAllowedVal.eSignalSpecIndex_EnergyReactiveImportRegister://Energy.Reactive.Import.Register
                    return "";
                case (int)eCpAllowedVal.eSignalSpecIndex_EnergyReactiveImportRegisterUnits://Energy.Reactive.Import.Register.Units
                    return "0 = Wh; 1 = kWh; 2 = varh; 3 = kvarh; 4 = W; 5 = kW; 6 = VA; 7 = kVA; 8 = var; 9 = kvar; 10 = A; 11 = V; 12 = ºC; 13 = ºF; 14 = ºK; 15 = %";
                case (int)eCpAllowedVal.eSignalSpecIndex_EnergyActiveExportInterval://Energy.Active.Export.Interval
                    return "";
                case (int)eCpAllowedVal.eSignalSpecIndex_EnergyActiveExportIntervalUnits://Energy.Active.Export.Interval.Units
                    return "0 = Wh; 1 = kWh; 2 = varh; 3 = kvarh; 4 = W; 5 = kW; 6 = VA; 7 = kVA; 8 = var; 9 = kvar; 10 = A; 11 = V; 12 = ºC; 13 = ºF; 14 = ºK; 15 = %";
                case (int)eCpAllowedVal.eSignalSpecIndex_EnergyActiveImportInterval://Energy.Active.Import.Interval
                    return "";
                case (int)eCpAllowedVal.eSignalSpecIndex_EnergyActiveImportIntervalUnits://Energy.Active.Import.Interval.Units
                    return "0 = Wh; 1 = kWh; 2 = varh; 3 = kvarh; 4 = W; 5 = kW; 6 = VA; 7 = kVA; 8 = var; 9 = kvar; 10 = A; 11 = V; 12 = ºC; 13 = ºF; 14 = ºK; 15 = %";
                case (int)eCpAllowedVal.eSignalSpecIndex_EnergyReactiveExportInterval://Energy.Reactive.Export.Interval
                    return "";
                case (int)eCpAllowedVal.eSignalSpecIndex_EnergyReactiveExportIntervalUnits://Energy.Reactive.Export.Interval.Units
                    return "0 = Wh; 1 = kWh; 2 = varh; 3 = kvarh; 4 = W; 5 = kW; 6 = VA; 7 = kVA; 8 = var; 9 = kvar; 10 = A; 11 = V; 12 = ºC; 13 = ºF; 14 = ºK; 15 = %";
                case (int)eCpAllowedVal.eSignalSpecIndex_EnergyReactiveImportInterval://Energy.Reactive.Import.Interval
                    return "";
                case (int)eCpAllowedVal.eSignalSpecIndex_EnergyReactiveImportIntervalUnits://Energy.Reactive.Import.Interval.Units
                    return "0 = Wh; 1 = kWh; 2 = varh; 3 = kvarh; 4 = W; 5 = kW; 6 = VA; 7 = kVA; 8 = var; 9 = kvar; 10 = A; 11 = V; 12 = ºC; 13 = ºF; 14 = ºK; 15 = %";
                // Frequency follows the same value-plus-Units pairing as the other measurements.
                // The Units register that follows it returns the shared table.
                case (int)eCpAllowedVal.eSignalSpecIndex_Frequency://Frequency
                    return "";
                case (int)eCpAllowedVal.eSignalSpecIndex_FrequencyUnits://Frequency.Units
                    return "0 = Wh; 1 = kWh; 2 = varh; 3 = kvarh; 4 = W; 5 = kW; 6 = VA; 7 = kVA; 8 = var; 9 = kvar; 10 = A; 11 = V; 12 = ºC; 13 = ºF; 14 = ºK; 15 = %";
                // The power values, active export and import, factor, offered, and reactive export
                // and import, each return an empty hint. Their paired Units registers return the
                // unit table.
                case (int)eCpAllowedVal.eSignalSpecIndex_PowerActiveExport://Power.Active.Export
                    return "";
                case (int)eCpAllowedVal.eSignalSpecIndex_PowerActiveExportUnits://Power.Active.Export.Units
                    return "0 = Wh; 1 = kWh; 2 = varh; 3 = kvarh; 4 = W; 5 = kW; 6 = VA; 7 = kVA; 8 = var; 9 = kvar; 10 = A; 11 = V; 12 = ºC; 13 = ºF; 14 = ºK; 15 = %";
                case (int)eCpAllowedVal.eSignalSpecIndex_PowerActiveImport://Power.Active.Import
                    return "";
                case (int)eCpAllowedVal.eSignalSpecIndex_PowerActiveImportUnits://Power.Active.Import.Units
                    return "0 = Wh; 1 = kWh; 2 = varh; 3 = kvarh; 4 = W; 5 = kW; 6 = VA; 7 = kVA; 8 = var; 9 = kvar; 10 = A; 11 = V; 12 = ºC; 13 = ºF; 14 = ºK; 15 = %";
                case (int)eCpAllowedVal.eSignalSpecIndex_PowerFactor://Power.Factor
                    return "";
                case (int)eCpAllowedVal.eSignalSpecIndex_PowerFactorUnits://Power.Factor.Units
                    return "0 = Wh; 1 = kWh; 2 = varh; 3 = kvarh; 4 = W; 5 = kW; 6 = VA; 7 = kVA; 8 = var; 9 = kvar; 10 = A; 11 = V; 12 = ºC; 13 = ºF; 14 = ºK; 15 = %";
                case (int)eCpAllowedVal.eSignalSpecIndex_PowerOffered://Power.Offered
                    return "";
                case (int)eCpAllowedVal.eSignalSpecIndex_PowerOfferedUnits://Power.Offered.Units
                    return "0 = Wh; 1 = kWh; 2 = varh; 3 = kvarh; 4 = W; 5 = kW; 6 = VA; 7 = kVA; 8 = var; 9 = kvar; 10 = A; 11 = V; 12 = ºC; 13 = ºF; 14 = ºK; 15 = %";
                case (int)eCpAllowedVal.eSignalSpecIndex_PowerReactiveExport://Power.Reactive.Export
                    return "";
                case (int)eCpAllowedVal.eSignalSpecIndex_PowerReactiveExportUnits://Power.Reactive.Export.Units
                    return "0 = Wh; 1 = kWh; 2 = varh; 3 = kvarh; 4 = W; 5 = kW; 6 = VA; 7 = kVA; 8 = var; 9 = kvar; 10 = A; 11 = V; 12 = ºC; 13 = ºF; 14 = ºK; 15 = %";
                case (int)eCpAllowedVal.eSignalSpecIndex_PowerReactiveImport://Power.Reactive.Import
                    return "";
                case (int)eCpAllowedVal.eSignalSpecIndex_PowerReactiveImportUnits://Power.Reactive.Import.Units
                    return "0 = Wh; 1 = kWh; 2 = varh; 3 = kvarh; 4 = W; 5 = kW; 6 = VA; 7 = kVA; 8 = var; 9 = kvar; 10 = A; 11 = V; 12 = ºC; 13 = ºF; 14 = ºK; 15 = %";
                // RPM, SoC and Temperature use the same value-plus-Units pairing. In the shared
                // table, 12 to 14 are the temperature scales and 15 is percent.
                case (int)eCpAllowedVal.eSignalSpecIndex_RPM://RPM
                    return "";
                case (int)eCpAllowedVal.eSignalSpecIndex_RPMUnits://RPM.Units
                    return "0 = Wh; 1 = kWh; 2 = varh; 3 = kvarh; 4 = W; 5 = kW; 6 = VA; 7 = kVA; 8 = var; 9 = kvar; 10 = A; 11 = V; 12 = ºC; 13 = ºF; 14 = ºK; 15 = %";
                case (int)eCpAllowedVal.eSignalSpecIndex_SoC://SoC
                    return "";
                case (int)eCpAllowedVal.eSignalSpecIndex_SoCUnits://SoC.Units
                    return "0 = Wh; 1 = kWh; 2 = varh; 3 = kvarh; 4 = W; 5 = kW; 6 = VA; 7 = kVA; 8 = var; 9 = kvar; 10 = A; 11 = V; 12 = ºC; 13 = ºF; 14 = ºK; 15 = %";
                case (int)eCpAllowedVal.eSignalSpecIndex_Temperature://Temperature
                    return "";
                case (int)eCpAllowedVal.eSignalSpecIndex_TemperatureUnits://Temperature.Units
                    return "0 = Wh; 1 = kWh; 2 = varh; 3 = kvarh; 4 = W; 5 = kW; 6 = VA; 7 = kVA; 8 = var; 9 = kvar; 10 = A; 11 = V; 12 = ºC; 13 = ºF; 14 = ºK; 15 = %";
                // Voltages are given per phase to neutral, L1 to L3, with one Units register for
                // all three. This is the same layout as the current groups.
                case (int)eCpAllowedVal.eSignalSpecIndex_VoltageL1://L1-N Voltage
                    return "";
                case (int)eCpAllowedVal.eSignalSpecIndex_VoltageL2://L2-N Voltage
                    return "";
                case (int)eCpAllowedVal.eSignalSpecIndex_VoltageL3://L3-N Voltage
                    return "";
                case (int)eCpAllowedVal.eSignalSpecIndex_VoltageUnits://Voltage.Units
                    return "0 = Wh; 1 = kWh; 2 = varh; 3 = kvarh; 4 = W; 5 = kW; 6 = VA; 7 = kVA; 8 = var; 9 = kvar; 10 = A; 11 = V; 12 = ºC; 13 = ºF; 14 = ºK; 15 = %";
                case (int)eCpAllowedVal.eSignalSpecIndex_MeterIdTag://Id Tag
                    return "0 = Wh; 1 = kWh; 2 = varh; 3 = kvarh; 4 = W; 5 = kW; 6 = VA; 7 = kVA; 8 = var; 9 = kvar; 10 = A; 11 = V; 12 = ºC; 13 = ºF; 14 = ºK; 15 = %";
                case (int)eCpAllowedVal.eSignalSpecIndex_MeterStartMeterValue://Meter Value on Start
                    return "0 = Wh; 1 = kWh; 2 = varh; 3 = kvarh; 4 = W; 5 = kW; 6 = VA; 7 = kVA; 8 = var; 9 = kvar; 10 = A; 11 = V; 12 = ºC; 13 = ºF; 14 = ºK; 15 = %";
                case (int)eCpAllowedVal.eSignalSpecIndex_MeterStartTimestamp://Timestamp
                    return "0 = Wh; 1 = kWh; 2 = varh; 3 = kvarh; 4 = W; 5 = kW; 6 = VA; 7 = kVA; 8 = var; 9 = kvar; 10 = A; 11 = V; 12 = ºC; 13 = ºF; 14 = ºK; 15 = %";
                // From Profile Id down to the smart charging signals, every case returns an empty
                // hint. The grid shows no code list for any profile, schedule or limit field,
                // including kind and purpose.
                case (int)eCpAllowedVal.eSignalSpecIndex_ProfileId://Profile Id
                    return "";
                case (int)eCpAllowedVal.eSignalSpecIndex_TransactionId:
                    return "";
                case (int)eCpAllowedVal.eSignalSpecIndex_StackLevel://Stack Level
                    return "";
                case (int)eCpAllowedVal.eSignalSpecIndex_ChargingProfilePurpose:
                    return "";
                case (int)eCpAllowedVal.eSignalSpecIndex_ChargingProfileKind://Profile Kind
                    return "";
                case (int)eCpAllowedVal.eSignalSpecIndex_RecurrencyKind://Recurrency Kind
                    return "";
                case (int)eCpAllowedVal.eSignalSpecIndex_ValidFrom://Valid From
                    return "";
                case (int)eCpAllowedVal.eSignalSpecIndex_ValidTo://Valid To
                    return "";
                case (int)eCpAllowedVal.eSignalSpecIndex_SetChargingProfile://Set Charging Profile
                    return "";
                case (int)eCpAllowedVal.eSignalSpecIndex_ClearChargingProfile://Clear Charging Profile
                    return "";
                case (int)eCpAllowedVal.eSignalSpecIndex_ScheduleId://Schedule Id
                    return "";
                case (int)eCpAllowedVal.eSignalSpecIndex_ScheduleDuration://Duration (opt)
                    return "";
                case (int)eCpAllowedVal.eSignalSpecIndex_ScheduleStart://Start Schedule (opt)
                    return "";
                case (int)eCpAllowedVal.eSignalSpecIndex_ScheduleChargingRateUnit://Charging Rate Unit
                    return "";
                case (int)eCpAllowedVal.eSignalSpecIndex_ScheduleMinChargingRate://Min Charging Rate (opt)
                    return "";
                case (int)eCpAllowedVal.eSignalSpecIndex_ChargingScheduleSchedule://Set Charging Schedule
                    return "";
                case (int)eCpAllowedVal.eSignalSpecIndex_ChargingSchedulePeriodIndex://Charging Schedule Period Index
                    return "";
                case (int)eCpAllowedVal.eSignalSpecIndex_ChargingSchedulePeriodStart://Start Period
                    return "";
                case (int)eCpAllowedVal.eSignalSpecIndex_ChargingSchedulePeriodLimit://Limit
                    return "";
                case (int)eCpAllowedVal.eSignalSpecIndex_ChargingSchedulePeriodPhases://Number of phases (opt)
                    return "";
                case (int)eCpAllowedVal.eSignalSpecIndex_ChargingSchedulePeriod://Set Schedule Period
                    return "";
                // The charger and connector id signals and the maximum-value signals that follow
                // are numbers, so they carry no value list.
                case (int)eCpAllowedVal.eSignalSpecIndex_ChargerIndex://Charger Id
                    return "";
                case (int)eCpAllowedVal.eSignalSpecIndex_ConnectorIndex://Connector Id
                    return "";
                case (int)eCpAllowedVal.eSignalSpecIndex_ChargingStackLevelMax:
                    return "";
                case (int)eCpAllowedVal.eSignalSpecIndex_ChargingScheduleAllowedRateUnit:
                    return "";
                case (int)eCpAllowedVal.eSignalSpecIndex_ChargingPeriodMax:
                    return "";
                case (int)eCpAllowedVal.eSignalSpecIndex_ChargingProfilesInstalledMax:
                    return "";
                case (int)eCpAllowedVal.eSignalSpecIndex_SmartChargingOperation:
                    return "";
                // An empty result does not tell an unknown index apart from a known signal that
                // has no code list. A caller that needs to detect unknown indexes cannot rely on
                // this method alone.
                default:
                    return "";
            }
        }

        /// <summary>
        /// Builds the group prefix of a register's display name. Per-connector measurements and
        /// status include the connector number, for example "Connector 2 - ". Charging-profile and
        /// index signals, and any unlisted index, get no prefix.
        /// </summary>
        private string GetRegisterName(int signalSpecIndex, int connectorIndex)
        {
            // Stacked case labels let many indexes share one return. A new signal index has to be
            // added to the right group here, as well as to GetSignalName and GetAllowedValues, or
            // its row label loses its prefix.
            switch (signalSpecIndex)
            {
                // Heartbeat and clock registers are grouped together because the BMS both keeps
                // the link alive and sets the time through them.
                case (int)eCpAllowedVal.eSignalSpecIndex_Hearbeat:
                case (int)eCpAllowedVal.eSignalSpecIndex_Seconds:
                case (int)eCpAllowedVal.eSignalSpecIndex_Minutes:
                case (int)eCpAllowedVal.eSignalSpecIndex_Hour:
                case (int)eCpAllowedVal.eSignalSpecIndex_Day:
                case (int)eCpAllowedVal.eSignalSpecIndex_Month:
                case (int)eCpAllowedVal.eSignalSpecIndex_Year:
                    // The trailing " - " is part of every prefix. Appending the result of
                    // GetSignalName gives a full label, for example "BMS Communication & Time sync
                    // - Heartbeat".
                    return "BMS Communication & Time sync - ";
                case (int)eCpAllowedVal.eSignalSpecIndex_ChargerStatus:
                case (int)eCpAllowedVal.eSignalSpecIndex_ChargerId:
                case (int)eCpAllowedVal.eSignalSpecIndex_SerialNumber:
                case (int)eCpAllowedVal.eSignalSpecIndex_Vendor:
                case (int)eCpAllowedVal.eSignalSpecIndex_Model:
                    // The charger status and identity signals carry no connector number.
                    // connectorIndex is ignored for them and for every other group before the
                    // per-connector block.
                    return "Charger information - ";
                case (int)eCpAllowedVal.eSignalSpecIndex_AuthorizationFlag:
                case (int)eCpAllowedVal.eSignalSpecIndex_IdTag_Authorization:
                case (int)eCpAllowedVal.eSignalSpecIndex_AuthorizationProcessed:
                case (int)eCpAllowedVal.eSignalSpecIndex_AuthorizationParentIdTag:
                case (int)eCpAllowedVal.eSignalSpecIndex_AuthorizationExpirDate:
                case (int)eCpAllowedVal.eSignalSpecIndex_AuthorizationResult:
                    // Each request group keeps its flag, inputs, processed register where it has
                    // one, and results under one prefix. Row names such as "Parent Id Tag", which
                    // recur in several groups, are told apart by these prefixes.
                    return "Authorization Registers - ";
                case (int)eCpAllowedVal.eSignalSpecIndex_StartTransactionFlag:
                case (int)eCpAllowedVal.eSignalSpecIndex_StartTransaction_ConnectorId:
                case (int)eCpAllowedVal.eSignalSpecIndex_StartTransaction_IdTag:
                case (int)eCpAllowedVal.eSignalSpecIndex_StartTransaction_MeterValue:
                case (int)eCpAllowedVal.eSignalSpecIndex_StartTransaction_ReservationId:
                case (int)eCpAllowedVal.eSignalSpecIndex_StartTransaction_Timestamp:
                case (int)eCpAllowedVal.eSignalSpecIndex_StartTransactionProcessed:
                case (int)eCpAllowedVal.eSignalSpecIndex_StartTransaction_AuthorizationParentIdTag:
                case (int)eCpAllowedVal.eSignalSpecIndex_StartTransaction_AuthorizationExpirDate:
                case (int)eCpAllowedVal.eSignalSpecIndex_StartTransaction_AuthorizationResult:
                case (int)eCpAllowedVal.eSignalSpecIndex_StartTransaction_TransactionId:
                    // Start Transaction has eleven registers under this prefix: the flag, five
                    // inputs, the processed register and four fields after it.
                    return "Start Transaction Registers - ";
                case (int)eCpAllowedVal.eSignalSpecIndex_StopTransactionFlag:
                case (int)eCpAllowedVal.eSignalSpecIndex_StopTransaction_IdTag:
                case (int)eCpAllowedVal.eSignalSpecIndex_StopTransaction_MeterValue:
                case (int)eCpAllowedVal.eSignalSpecIndex_StopTransaction_Timestamp:
                case (int)eCpAllowedVal.eSignalSpecIndex_StopTransaction_TransactionId:
                case (int)eCpAllowedVal.eSignalSpecIndex_StopTransaction_Reason:
                case (int)eCpAllowedVal.eSignalSpecIndex_StopTransactionProcessed:
                case (int)eCpAllowedVal.eSignalSpecIndex_StopTransaction_AuthorizationParentIdTag:
                case (int)eCpAllowedVal.eSignalSpecIndex_StopTransaction_AuthorizationExpirDate:
                case (int)eCpAllowedVal.eSignalSpecIndex_StopTransaction_AuthorizationResult:
                    // The stop group has ten registers. Unlike the start group, it has no
                    // connector or reservation register, and it adds Reason.
                    return "Stop Transaction Registers - ";
                case (int)eCpAllowedVal.eSignalSpecIndex_CancelReservationFlag:
                case (int)eCpAllowedVal.eSignalSpecIndex_CancelReservation_ReservationId:
                case (int)eCpAllowedVal.eSignalSpecIndex_CancelReservation_Result:
                    return "Cancel Reservation Registers - ";
                case (int)eCpAllowedVal.eSignalSpecIndex_ClearCache_Flag:
                case (int)eCpAllowedVal.eSignalSpecIndex_ClearCache_Result:
                    // The prefix keeps the accented spelling also used by the "Clear Caché Flag"
                    // name. A text search for plain "Cache" will not find these labels.
                    return "Clear Caché Registers - ";
                case (int)eCpAllowedVal.eSignalSpecIndex_GetLocalListVersion_Flag:
                case (int)eCpAllowedVal.eSignalSpecIndex_GetLocalListVersion_Version:
                    return "Get Local List Version - ";
                case (int)eCpAllowedVal.eSignalSpecIndex_ReserveNow_Flag:
                case (int)eCpAllowedVal.eSignalSpecIndex_ReserveNow_ConnectorId:
                case (int)eCpAllowedVal.eSignalSpecIndex_ReserveNow_ExpirationDate:
                case (int)eCpAllowedVal.eSignalSpecIndex_ReserveNow_IdTag:
                case (int)eCpAllowedVal.eSignalSpecIndex_ReserveNow_ParentIdTag:
                case (int)eCpAllowedVal.eSignalSpecIndex_ReserveNow_ReservationId:
                case (int)eCpAllowedVal.eSignalSpecIndex_ReserveNow_Result:
                    // Reserve Now is the largest request group without a processed register. Its
                    // seven signals run from the flag to the result.
                    return "Reserve Now Registers - ";
                case (int)eCpAllowedVal.eSignalSpecIndex_Reset_Flag:
                case (int)eCpAllowedVal.eSignalSpecIndex_Reset_Result:
                    return "Reset Registers - ";
                case (int)eCpAllowedVal.eSignalSpecIndex_SendLocalList_Flag:
                case (int)eCpAllowedVal.eSignalSpecIndex_SendLocalList_UpdateType:
                case (int)eCpAllowedVal.eSignalSpecIndex_SendLocalList_idTagInfo_Id:
                case (int)eCpAllowedVal.eSignalSpecIndex_SendLocalList_idTagInfo_ParentIdTag:
                case (int)eCpAllowedVal.eSignalSpecIndex_SendLocalList_idTagInfo_ExpiryDate:
                case (int)eCpAllowedVal.eSignalSpecIndex_SendLocalList_idTagInfo_Status:
                case (int)eCpAllowedVal.eSignalSpecIndex_SendLocalList_Result:
                    return "Send Local List registers - ";
                case (int)eCpAllowedVal.eSignalSpecIndex_TriggerMessage_Flag:
                case (int)eCpAllowedVal.eSignalSpecIndex_TriggerMessage_RequestedMessage:
                case (int)eCpAllowedVal.eSignalSpecIndex_TriggerMessage_ConnectorId:
                case (int)eCpAllowedVal.eSignalSpecIndex_TriggerMessage_Result:
                    return "Trigger Message Registers - ";
                case (int)eCpAllowedVal.eSignalSpecIndex_RemoteStart_Flag:
                case (int)eCpAllowedVal.eSignalSpecIndex_RemoteStart_ConnectorId:
                case (int)eCpAllowedVal.eSignalSpecIndex_RemoteStart_IdTag:
                case (int)eCpAllowedVal.eSignalSpecIndex_RemoteStart_Result:
                    return "Remote Start registers - ";
                case (int)eCpAllowedVal.eSignalSpecIndex_RemoteStop_Flag:
                case (int)eCpAllowedVal.eSignalSpecIndex_RemoteStop_TransactionId:
                case (int)eCpAllowedVal.eSignalSpecIndex_RemoteStop_Result:
                    return "Remote Stop Registers - ";
                // Everything from Unlock Connector down to the last transaction ID exists once per
                // connector, so it is labelled with connectorIndex.
                case (int)eCpAllowedVal.eSignalSpecIndex_UnlockConnector:
                case (int)eCpAllowedVal.eSignalSpecIndex_ChangeAvailability_Availability:
                case (int)eCpAllowedVal.eSignalSpecIndex_ConnectorStatus:
                case (int)eCpAllowedVal.eSignalSpecIndex_ConnectorErrorCode:
                case (int)eCpAllowedVal.eSignalSpecIndex_CurrentExportL1:
                case (int)eCpAllowedVal.eSignalSpecIndex_CurrentExportL2:
                case (int)eCpAllowedVal.eSignalSpecIndex_CurrentExportL3:
                case (int)eCpAllowedVal.eSignalSpecIndex_CurrentExportUnits:
                case (int)eCpAllowedVal.eSignalSpecIndex_CurrentImportL1:
                case (int)eCpAllowedVal.eSignalSpecIndex_CurrentImportL2:
                case (int)eCpAllowedVal.eSignalSpecIndex_CurrentImportL3:
                case (int)eCpAllowedVal.eSignalSpecIndex_CurrentImportUnits:
                case (int)eCpAllowedVal.eSignalSpecIndex_CurrentOfferedL1:
                case (int)eCpAllowedVal.eSignalSpecIndex_CurrentOfferedL2:
                case (int)eCpAllowedVal.eSignalSpecIndex_CurrentOfferedL3:
                case (int)eCpAllowedVal.eSignalSpecIndex_CurrentOfferedUnits:
                case (int)eCpAllowedVal.eSignalSpecIndex_EnergyActiveExportRegister:
                case (int)eCpAllowedVal.eSignalSpecIndex_EnergyActiveExportRegisterUnits:
                case (int)eCpAllowedVal.eSignalSpecIndex_EnergyActiveImportRegister:
                case (int)eCpAllowedVal.eSignalSpecIndex_EnergyActiveImportRegisterUnits:
                case (int)eCpAllowedVal.eSignalSpecIndex_EnergyReactiveExportRegister:
                case (int)eCpAllowedVal.eSignalSpecIndex_EnergyReactiveExportRegisterUnits:
                case (int)eCpAllowedVal.eSignalSpecIndex_EnergyReactiveImportRegister:
                case (int)eCpAllowedVal.eSignalSpecIndex_EnergyReactiveImportRegisterUnits:
                case (int)eCpAllowedVal.eSignalSpecIndex_EnergyActiveExportInterval:
                case (int)eCpAllowedVal.eSignalSpecIndex_EnergyActiveExportIntervalUnits:
                case (int)eCpAllowedVal.eSignalSpecIndex_EnergyActiveImportInterval:
                case (int)eCpAllowedVal.eSignalSpecIndex_EnergyActiveImportIntervalUnits:
                case (int)eCpAllowedVal.eSignalSpecIndex_EnergyReactiveExportInterval:
                case (int)eCpAllowedVal.eSignalSpecIndex_EnergyReactiveExportIntervalUnits:
                case (int)eCpAllowedVal.eSignalSpecIndex_EnergyReactiveImportInterval:
                case (int)eCpAllowedVal.eSignalSpecIndex_EnergyReactiveImportIntervalUnits:
                case (int)eCpAllowedVal.eSignalSpecIndex_Frequency:
                case (int)eCpAllowedVal.eSignalSpecIndex_FrequencyUnits:
                case (int)eCpAllowedVal.eSignalSpecIndex_PowerActiveExport:
                case (int)eCpAllowedVal.eSignalSpecIndex_PowerActiveExportUnits:
                case (int)eCpAllowedVal.eSignalSpecIndex_PowerActiveImport:
                case (int)eCpAllowedVal.eSignalSpecIndex_PowerActiveImportUnits:
                case (int)eCpAllowedVal.eSignalSpecIndex_PowerFactor:
                case (int)eCpAllowedVal.eSignalSpecIndex_PowerFactorUnits:
                case (int)eCpAllowedVal.eSignalSpecIndex_PowerOffered:
                case (int)eCpAllowedVal.eSignalSpecIndex_PowerOfferedUnits:
                case (int)eCpAllowedVal.eSignalSpecIndex_PowerReactiveExport:
                case (int)eCpAllowedVal.eSignalSpecIndex_PowerReactiveExportUnits:
                case (int)eCpAllowedVal.eSignalSpecIndex_PowerReactiveImport:
                case (int)eCpAllowedVal.eSignalSpecIndex_PowerReactiveImportUnits:
                case (int)eCpAllowedVal.eSignalSpecIndex_RPM:
                case (int)eCpAllowedVal.eSignalSpecIndex_RPMUnits:
                case (int)eCpAllowedVal.eSignalSpecIndex_SoC:
                case (int)eCpAllowedVal.eSignalSpecIndex_SoCUnits:
                case (int)eCpAllowedVal.eSignalSpecIndex_Temperature:
                case (int)eCpAllowedVal.eSignalSpecIndex_TemperatureUnits:
                case (int)eCpAllowedVal.eSignalSpecIndex_VoltageL1:
                case (int)eCpAllowedVal.eSignalSpecIndex_VoltageL2:
                case (int)eCpAllowedVal.eSignalSpecIndex_VoltageL3:
                case (int)eCpAllowedVal.eSignalSpecIndex_VoltageUnits:
                case (int)eCpAllowedVal.eSignalSpecIndex_MeterIdTag:
                case (int)eCpAllowedVal.eSignalSpecIndex_MeterStartMeterValue:
                case (int)eCpAllowedVal.eSignalSpecIndex_MeterStartTimestamp:
                case (int)eCpAllowedVal.eSignalSpecIndex_StoT_ChargerTransactionId:
                    // connectorIndex is inserted as a plain number with no offset. Connector 2
                    // reads "Connector 2 - " and 0 reads "Connector 0 - ", so the caller decides
                    // whether numbering starts at 0 or 1.
                    return "Connector " + connectorIndex + " - ";
                default:
                    // An empty prefix makes a label such as "Stack Level" or "Schedule Id" stand
                    // alone, with no group or connector text in front.
                    return "";
            }
        }


        /// <summary>
        /// Returns the display name of a signal without the group prefix. Names are not unique, for
        /// example "Id Tag" appears in several groups, so they must be combined with
        /// GetRegisterName to tell rows apart. An unknown index gives an empty string.
        /// </summary>
        private string GetSignalName(int signalSpecIndex)
        {
            // Each case returns the same text as the trailing comment on its case label. Those
            // comments can be read as the display names, but the returned literal is what the grid
            // shows.
            switch (signalSpecIndex)
            {
                case (int)eCpAllowedVal.eSignalSpecIndex_Hearbeat:
                    return "Heartbeat";
                case (int)eCpAllowedVal.eSignalSpecIndex_Seconds:  //SECOND
                    // The clock fields are the only upper-case names, which sets them apart from
                    // the mixed-case names of every other group.
                    return "SECOND";
                case (int)eCpAllowedVal.eSignalSpecIndex_Minutes:  //MINUTE
                    return "MINUTE";
                case (int)eCpAllowedVal.eSignalSpecIndex_Hour: //HOUR
                    return "HOUR";
                case (int)eCpAllowedVal.eSignalSpecIndex_Day: //DAY
                    return "DAY";
                case (int)eCpAllowedVal.eSignalSpecIndex_Month: //MONTH
                    return "MONTH";
                case (int)eCpAllowedVal.eSignalSpecIndex_Year: //YEAR
                    return "YEAR";
                case (int)eCpAllowedVal.eSignalSpecIndex_ChargerStatus: //Charger Communication status
                    return "Charger Communication status";
                case (int)eCpAllowedVal.eSignalSpecIndex_ChargerId: //Charge Box Serial Number
                    return "Charge Box Serial Number";
                case (int)eCpAllowedVal.eSignalSpecIndex_SerialNumber: //Charge Point Serial Number
                    return "Charge Point Serial Number";
                case (int)eCpAllowedVal.eSignalSpecIndex_Vendor: //Charge Point Vendor
                    return "Charge Point Vendor";
                case (int)eCpAllowedVal.eSignalSpecIndex_Model: //Charge Point Model
                    return "Charge Point Model";
                case (int)eCpAllowedVal.eSignalSpecIndex_AuthorizationFlag://Authorization Flag
                    return "Authorization Flag";
                case (int)eCpAllowedVal.eSignalSpecIndex_IdTag_Authorization://Id Tag Authorization
                    return "Id Tag Authorization";
                case (int)eCpAllowedVal.eSignalSpecIndex_AuthorizationProcessed://Authorization processed
                    return "Authorization processed";
                case (int)eCpAllowedVal.eSignalSpecIndex_AuthorizationParentIdTag://Parent Id Tag
                    return "Parent Id Tag";
                case (int)eCpAllowedVal.eSignalSpecIndex_AuthorizationExpirDate://Expiration Date
                    return "Expiration Date";
                case (int)eCpAllowedVal.eSignalSpecIndex_AuthorizationResult:
                    return "Authorization result";
                case (int)eCpAllowedVal.eSignalSpecIndex_StartTransactionFlag://Start Transaction Flag
                    return "Start Transaction Flag";
                case (int)eCpAllowedVal.eSignalSpecIndex_StartTransaction_ConnectorId://Connector ID
                    // "Connector ID" is a request field in four groups: Start Transaction, Reserve
                    // Now, Trigger Message and Remote Start. It is separate from the connector
                    // number that GetRegisterName puts in the prefix of per-connector rows.
                    return "Connector ID";
                case (int)eCpAllowedVal.eSignalSpecIndex_StartTransaction_IdTag://Id Tag
                    return "Id Tag";
                case (int)eCpAllowedVal.eSignalSpecIndex_StartTransaction_MeterValue://Meter Value
                    return "Meter Value";
                case (int)eCpAllowedVal.eSignalSpecIndex_StartTransaction_ReservationId://Reservation ID
                    return "Reservation ID";
                case (int)eCpAllowedVal.eSignalSpecIndex_StartTransaction_Timestamp://Timestamp
                    return "Timestamp";
                case (int)eCpAllowedVal.eSignalSpecIndex_StartTransactionProcessed://Start Transaction Processed
                    return "Start Transaction Processed";
                case (int)eCpAllowedVal.eSignalSpecIndex_StartTransaction_AuthorizationParentIdTag://Parent Id Tag
                    return "Parent Id Tag";
                case (int)eCpAllowedVal.eSignalSpecIndex_StartTransaction_AuthorizationExpirDate://Expiration Date
                    return "Expiration Date";
                case (int)eCpAllowedVal.eSignalSpecIndex_StartTransaction_AuthorizationResult://Authorization result
                    return "Authorization result";
                case (int)eCpAllowedVal.eSignalSpecIndex_StartTransaction_TransactionId://Transaction ID
                    // Here "Transaction ID" is written with a capital D. The charging-profile
                    // signal further down is named "Transaction Id", so the two spellings mark
                    // different registers.
                    return "Transaction ID";
                case (int)eCpAllowedVal.eSignalSpecIndex_StopTransactionFlag://Stop Transaction Flag
                    return "Stop Transaction Flag";
                case (int)eCpAllowedVal.eSignalSpecIndex_StopTransaction_IdTag://Id Tag
                    return "Id Tag";
                case (int)eCpAllowedVal.eSignalSpecIndex_StopTransaction_MeterValue://Meter Value
                    return "Meter Value";
                case (int)eCpAllowedVal.eSignalSpecIndex_StopTransaction_Timestamp://Timestamp
                    return "Timestamp";
                case (int)eCpAllowedVal.eSignalSpecIndex_StopTransaction_TransactionId://Transaction ID
                    return "Transaction ID";
                case (int)eCpAllowedVal.eSignalSpecIndex_StopTransaction_Reason://Reason
                    return "Reason";
                case (int)eCpAllowedVal.eSignalSpecIndex_StopTransactionProcessed://Stop Transaction Processed
                    return "Stop Transaction Processed";
                case (int)eCpAllowedVal.eSignalSpecIndex_StopTransaction_AuthorizationParentIdTag://Parent Id Tag
                    return "Parent Id Tag";
                case (int)eCpAllowedVal.eSignalSpecIndex_StopTransaction_AuthorizationExpirDate://Expiration Date
                    return "Expiration Date";
                case (int)eCpAllowedVal.eSignalSpecIndex_StopTransaction_AuthorizationResult://Authorization result
                    return "Authorization result";
                case (int)eCpAllowedVal.eSignalSpecIndex_CancelReservationFlag://Cancel Reservation Flag
                    return "Cancel Reservation Flag";
                case (int)eCpAllowedVal.eSignalSpecIndex_CancelReservation_ReservationId://Reservation ID
                    return "Reservation ID";
                case (int)eCpAllowedVal.eSignalSpecIndex_CancelReservation_Result://Result
                    // Result registers use three labels. Cancel Reservation and Clear Cache use
                    // "Result". Reserve Now, Send Local List and Remote Start use "Result of the
                    // request". Reset, Trigger Message and Remote Stop use "Status".
                    return "Result";
                case (int)eCpAllowedVal.eSignalSpecIndex_ClearCache_Flag://Clear Caché Flag
                    return "Clear Caché Flag";
                case (int)eCpAllowedVal.eSignalSpecIndex_ClearCache_Result://Result
                    return "Result";
                case (int)eCpAllowedVal.eSignalSpecIndex_GetLocalListVersion_Flag://Get Local List Flag
                    return "Get Local List Flag";
                case (int)eCpAllowedVal.eSignalSpecIndex_GetLocalListVersion_Version://Version
                    return "Version";
                case (int)eCpAllowedVal.eSignalSpecIndex_ReserveNow_Flag://Reserve Now Flag
                    return "Reserve Now Flag";
                case (int)eCpAllowedVal.eSignalSpecIndex_ReserveNow_ConnectorId://Connector ID
                    return "Connector ID";
                case (int)eCpAllowedVal.eSignalSpecIndex_ReserveNow_ExpirationDate://Expiration Date
                    return "Expiration Date";
                case (int)eCpAllowedVal.eSignalSpecIndex_ReserveNow_IdTag://Id Tag
                    return "Id Tag";
                case (int)eCpAllowedVal.eSignalSpecIndex_ReserveNow_ParentIdTag://Parent Id Tag
                    return "Parent Id Tag";
                case (int)eCpAllowedVal.eSignalSpecIndex_ReserveNow_ReservationId://Reservation ID
                    return "Reservation ID";
                case (int)eCpAllowedVal.eSignalSpecIndex_ReserveNow_Result://Result of the request
                    return "Result of the request";
                case (int)eCpAllowedVal.eSignalSpecIndex_Reset_Flag://Reset Flag
                    return "Reset Flag";
                case (int)eCpAllowedVal.eSignalSpecIndex_Reset_Result://Status
                    return "Status";
                case (int)eCpAllowedVal.eSignalSpecIndex_SendLocalList_Flag://Send Local List Flag
                    return "Send Local List Flag";
                case (int)eCpAllowedVal.eSignalSpecIndex_SendLocalList_UpdateType://Operation
                    // The update type register is shown as "Operation", to match its add, delete
                    // and modify codes in GetAllowedValues.
                    return "Operation";
                case (int)eCpAllowedVal.eSignalSpecIndex_SendLocalList_idTagInfo_Id://Id Tag
                    return "Id Tag";
                case (int)eCpAllowedVal.eSignalSpecIndex_SendLocalList_idTagInfo_ParentIdTag://Parent Id Tag
                    return "Parent Id Tag";
                case (int)eCpAllowedVal.eSignalSpecIndex_SendLocalList_idTagInfo_ExpiryDate://Expiration Date
                    return "Expiration Date";
                case (int)eCpAllowedVal.eSignalSpecIndex_SendLocalList_idTagInfo_Status://Authorization Status
                    return "Authorization Status";
                case (int)eCpAllowedVal.eSignalSpecIndex_SendLocalList_Result://Result of the request
                    return "Result of the request";
                case (int)eCpAllowedVal.eSignalSpecIndex_TriggerMessage_Flag://Trigger Message Flag
                    return "Trigger Message Flag";
                case (int)eCpAllowedVal.eSignalSpecIndex_TriggerMessage_RequestedMessage://Requested Message
                    return "Requested Message";
                case (int)eCpAllowedVal.eSignalSpecIndex_TriggerMessage_ConnectorId://Connector ID
                    return "Connector ID";
                case (int)eCpAllowedVal.eSignalSpecIndex_TriggerMessage_Result://Status
                    return "Status";
                case (int)eCpAllowedVal.eSignalSpecIndex_RemoteStart_Flag://Remote Start Flag
                    return "Remote Start Flag";
                case (int)eCpAllowedVal.eSignalSpecIndex_RemoteStart_ConnectorId://Connector ID
                    return "Connector ID";
                case (int)eCpAllowedVal.eSignalSpecIndex_RemoteStart_IdTag://Id Tag
                    return "Id Tag";
                case (int)eCpAllowedVal.eSignalSpecIndex_RemoteStart_Result://Result of the request
                    return "Result of the request";
                case (int)eCpAllowedVal.eSignalSpecIndex_RemoteStop_Flag://Remote Stop Flag
                    return "Remote Stop Flag";
                case (int)eCpAllowedVal.eSignalSpecIndex_RemoteStop_TransactionId://Transaction ID
                    return "Transaction ID";
                case (int)eCpAllowedVal.eSignalSpecIndex_RemoteStop_Result://Status
                    return "Status";
                case (int)eCpAllowedVal.eSignalSpecIndex_UnlockConnector://Unlock Connector
                    return "Unlock Connector";
                case (int)eCpAllowedVal.eSignalSpecIndex_ChangeAvailability_Availability://Availability
                    return "Availability";
                case (int)eCpAllowedVal.eSignalSpecIndex_ConnectorStatus://status
                    // The status and errorCode names keep lower case and the exact field spelling,
                    // which differs from the title-case names around them.
                    return "status";
                case (int)eCpAllowedVal.eSignalSpecIndex_ConnectorErrorCode://errorCode
                    return "errorCode";
                case (int)eCpAllowedVal.eSignalSpecIndex_CurrentExportL1://L1 Current.Export
                    // Measurement names keep the dotted measurand form with the phase in front.
                    // The matching Units name is always the measurand followed by ".Units", for
                    // example "Current.Export.Units".
                    return "L1 Current.Export";
                case (int)eCpAllowedVal.eSignalSpecIndex_CurrentExportL2://L2 Current.Export
                    return "L2 Current.Export";
                case (int)eCpAllowedVal.eSignalSpecIndex_CurrentExportL3://L3 Current.Export
                    return "L3 Current.Export";
                case (int)eCpAllowedVal.eSignalSpecIndex_CurrentExportUnits://Current.Export.Units
                    return "Current.Export.Units";
                case (int)eCpAllowedVal.eSignalSpecIndex_CurrentImportL1://L1 Current.Import
                    return "L1 Current.Import";
                case (int)eCpAllowedVal.eSignalSpecIndex_CurrentImportL2://L2 Current.Import
                    return "L2 Current.Import";
                case (int)eCpAllowedVal.eSignalSpecIndex_CurrentImportL3://L3 Current.Import
                    return "L3 Current.Import";
                case (int)eCpAllowedVal.eSignalSpecIndex_CurrentImportUnits://Current.Import.Units
                    return "Current.Import.Units";
                case (int)eCpAllowedVal.eSignalSpecIndex_CurrentOfferedL1://L1 Current.Offered
                    return "L1 Current.Offered";
                case (int)eCpAllowedVal.eSignalSpecIndex_CurrentOfferedL2://L2 Current.Offered
                    return "L2 Current.Offered";
                case (int)eCpAllowedVal.eSignalSpecIndex_CurrentOfferedL3://L3 Current.Offered
                    return "L3 Current.Offered";
                case (int)eCpAllowedVal.eSignalSpecIndex_CurrentOfferedUnits://Current.Offered.Units
                    return "Current.Offered.Units";
                case (int)eCpAllowedVal.eSignalSpecIndex_EnergyActiveExportRegister://Energy.Active.Export.Register
                    return "Energy.Active.Export.Register";
                case (int)eCpAllowedVal.eSignalSpecIndex_EnergyActiveExportRegisterUnits://Energy.Active.Export.Register.Units
                    return "Energy.Active.Export.Register.Units";
                case (int)eCpAllowedVal.eSignalSpecIndex_EnergyActiveImportRegister://Energy.Active.Import.Register
                    return "Energy.Active.Import.Register";
                case (int)eCpAllowedVal.eSignalSpecIndex_EnergyActiveImportRegisterUnits://Energy.Active.Import.Register.Units
                    return "Energy.Active.Import.Register.Units";
                case (int)eCpAllowedVal.eSignalSpecIndex_EnergyReactiveExportRegister://Energy.Reactive.Export.Register
                    return "Energy.Reactive.Export.Register";
                case (int)eCpAllowedVal.eSignalSpecIndex_EnergyReactiveExportRegisterUnits://Energy.Reactive.Export.Register.Units
                    return "Energy.Reactive.Export.Register.Units";
                case (int)eCpAllowedVal.eSignalSpecIndex_EnergyReactiveImportRegister://Energy.Reactive.Import.Register
                    return "Energy.Reactive.Import.Register";
                case (int)eCpAllowedVal.eSignalSpecIndex_EnergyReactiveImportRegisterUnits://Energy.Reactive.Import.Register.Units
                    return "Energy.Reactive.Import.Register.Units";
                case (int)eCpAllowedVal.eSignalSpecIndex_EnergyActiveExportInterval://Energy.Active.Export.Interval
                    return "Energy.Active.Export.Interval";
                case (int)eCpAllowedVal.eSignalSpecIndex_EnergyActiveExportIntervalUnits://Energy.Active.Export.Interval.Units
                    return "Energy.Active.Export.Interval.Units";
                case (int)eCpAllowedVal.eSignalSpecIndex_EnergyActiveImportInterval://Energy.Active.Import.Interval
                    return "Energy.Active.Import.Interval";
                case (int)eCpAllowedVal.eSignalSpecIndex_EnergyActiveImportIntervalUnits://Energy.Active.Import.Interval.Units
                    return "Energy.Active.Import.Interval.Units";
                case (int)eCpAllowedVal.eSignalSpecIndex_EnergyReactiveExportInterval://Energy.Reactive.Export.Interval
                    return "Energy.Reactive.Export.Interval";
                case (int)eCpAllowedVal.eSignalSpecIndex_EnergyReactiveExportIntervalUnits://Energy.Reactive.Export.Interval.Units
                    return "Energy.Reactive.Export.Interval.Units";
                case (int)eCpAllowedVal.eSignalSpecIndex_EnergyReactiveImportInterval://Energy.Reactive.Import.Interval
                    return "Energy.Reactive.Import.Interval";
                case (int)eCpAllowedVal.eSignalSpecIndex_EnergyReactiveImportIntervalUnits://Energy.Reactive.Import.Interval.Units
                    return "Energy.Reactive.Import.Interval.Units";
                case (int)eCpAllowedVal.eSignalSpecIndex_Frequency://Frequency
                    return "Frequency";
                case (int)eCpAllowedVal.eSignalSpecIndex_FrequencyUnits://Frequency.Units
                    return "Frequency.Units";
                case (int)eCpAllowedVal.eSignalSpecIndex_PowerActiveExport://Power.Active.Export
                    return "Power.Active.Export";
                case (int)eCpAllowedVal.eSignalSpecIndex_PowerActiveExportUnits://Power.Active.Export.Units
                    return "Power.Active.Export.Units";
                case (int)eCpAllowedVal.eSignalSpecIndex_PowerActiveImport://Power.Active.Import
                    return "Power.Active.Import";
                case (int)eCpAllowedVal.eSignalSpecIndex_PowerActiveImportUnits://Power.Active.Import.Units
                    return "Power.Active.Import.Units";
                case (int)eCpAllowedVal.eSignalSpecIndex_PowerFactor://Power.Factor
                    return "Power.Factor";
                case (int)eCpAllowedVal.eSignalSpecIndex_PowerFactorUnits://Power.Factor.Units
                    return "Power.Factor.Units";
                case (int)eCpAllowedVal.eSignalSpecIndex_PowerOffered://Power.Offered
                    return "Power.Offered";
                case (int)eCpAllowedVal.eSignalSpecIndex_PowerOfferedUnits://Power.Offered.Units
                    return "Power.Offered.Units";
                case (int)eCpAllowedVal.eSignalSpecIndex_PowerReactiveExport://Power.Reactive.Export
                    return "Power.Reactive.Export";
                case (int)eCpAllowedVal.eSignalSpecIndex_PowerReactiveExportUnits://Power.Reactive.Export.Units
                    return "Power.Reactive.Export.Units";
                case (int)eCpAllowedVal.eSignalSpecIndex_PowerReactiveImport://Power.Reactive.Import
                    return "Power.Reactive.Import";
                case (int)eCpAllowedVal.eSignalSpecIndex_PowerReactiveImportUnits://Power.Reactive.Import.Units
                    return "Power.Reactive.Import.Units";
                case (int)eCpAllowedVal.eSignalSpecIndex_RPM://RPM
                    return "RPM";
                case (int)eCpAllowedVal.eSignalSpecIndex_RPMUnits://RPM.Units
                    return "RPM.Units";
                case (int)eCpAllowedVal.eSignalSpecIndex_SoC://SoC
                    return "SoC";
                case (int)eCpAllowedVal.eSignalSpecIndex_SoCUnits://SoC.Units
                    return "SoC.Units";
                case (int)eCpAllowedVal.eSignalSpecIndex_Temperature://Temperature
                    return "Temperature";
                case (int)eCpAllowedVal.eSignalSpecIndex_TemperatureUnits://Temperature.Units
                    return "Temperature.Units";
                case (int)eCpAllowedVal.eSignalSpecIndex_VoltageL1://L1-N Voltage
                    return "L1-N Voltage";
                case (int)eCpAllowedVal.eSignalSpecIndex_VoltageL2://L2-N Voltage
                    return "L2-N Voltage";
                case (int)eCpAllowedVal.eSignalSpecIndex_VoltageL3://L3-N Voltage
                    return "L3-N Voltage";
                case (int)eCpAllowedVal.eSignalSpecIndex_VoltageUnits://Voltage.Units
                    return "Voltage.Units";
                case (int)eCpAllowedVal.eSignalSpecIndex_MeterIdTag://Id Tag
                    // The three meter-start signals reuse the names "Id Tag" and "Timestamp". The
                    // "Connector n - " prefix is what tells them apart from the transaction
                    // groups.
                    return "Id Tag";
                case (int)eCpAllowedVal.eSignalSpecIndex_MeterStartMeterValue://Meter Value on Start
                    return "Meter Value on Start";
                case (int)eCpAllowedVal.eSignalSpecIndex_MeterStartTimestamp://Timestamp
                    return "Timestamp";
                // This index gets a name and a connector prefix but is not listed in
                // GetAllowedValues, so its allowed-values text is empty.
                case (int)eCpAllowedVal.eSignalSpecIndex_StoT_ChargerTransactionId:
                    return "Last transaction ID";
                case (int)eCpAllowedVal.eSignalSpecIndex_ProfileId://Profile Id
                    // The profile and schedule names get no prefix from GetRegisterName, so they
                    // are shown exactly as written here.
                    return "Profile Id";
                case (int)eCpAllowedVal.eSignalSpecIndex_TransactionId:
                    return "Transaction Id";
                case (int)eCpAllowedVal.eSignalSpecIndex_StackLevel://Stack Level
                    return "Stack Level";
                case (int)eCpAllowedVal.eSignalSpecIndex_ChargingProfilePurpose:
                    return "Profile Purpose";
                case (int)eCpAllowedVal.eSignalSpecIndex_ChargingProfileKind://Profile Kind
                    return "Profile Kind";
                case (int)eCpAllowedVal.eSignalSpecIndex_RecurrencyKind://Recurrency Kind
                    return "Recurrency Kind";
                case (int)eCpAllowedVal.eSignalSpecIndex_ValidFrom://Valid From
                    return "Valid From";
                case (int)eCpAllowedVal.eSignalSpecIndex_ValidTo://Valid To
                    return "Valid To";
                case (int)eCpAllowedVal.eSignalSpecIndex_SetChargingProfile://Set Charging Profile
                    return "Set Charging Profile";
                case (int)eCpAllowedVal.eSignalSpecIndex_ClearChargingProfile://Clear Charging Profile
                    return "Clear Charging Profile";
                case (int)eCpAllowedVal.eSignalSpecIndex_ScheduleId://Schedule Id
                    return "Schedule Id";
                case (int)eCpAllowedVal.eSignalSpecIndex_ScheduleDuration://Duration (opt)
                    // The "(opt)" suffix is only display text. No code in this class reads or
                    // strips it.
                    return "Duration (opt)";
                case (int)eCpAllowedVal.eSignalSpecIndex_ScheduleStart://Start Schedule (opt)
                    return "Start Schedule (opt)";
                case (int)eCpAllowedVal.eSignalSpecIndex_ScheduleChargingRateUnit://Charging Rate Unit
                    return "Charging Rate Unit";
                case (int)eCpAllowedVal.eSignalSpecIndex_ScheduleMinChargingRate://Min Charging Rate (opt)
                    return "Min Charging Rate (opt)";
                case (int)eCpAllowedVal.eSignalSpecIndex_ChargingScheduleSchedule://Set Charging Schedule
                    return "Set Charging Schedule";
                case (int)eCpAllowedVal.eSignalSpecIndex_ChargingSchedulePeriodIndex://Charging Schedule Period Index
                    return "Charging Schedule Period Index";
                case (int)eCpAllowedVal.eSignalSpecIndex_ChargingSchedulePeriodStart://Start Period
                    return "Start Period";
                case (int)eCpAllowedVal.eSignalSpecIndex_ChargingSchedulePeriodLimit://Limit
                    return "Limit";
                case (int)eCpAllowedVal.eSignalSpecIndex_ChargingSchedulePeriodPhases://Number of phases (opt)
                    return "Number of phases (opt)";
                case (int)eCpAllowedVal.eSignalSpecIndex_ChargingSchedulePeriod://Set Schedule Period
                    return "Set Schedule Period";
                case (int)eCpAllowedVal.eSignalSpecIndex_ChargerIndex://Charger Id
                    // These are signals in their own right, each with its own index. They are
                    // separate from the connectorIndex argument that GetRegisterName uses for
                    // prefixes.
                    return "Charger Id";
                case (int)eCpAllowedVal.eSignalSpecIndex_ConnectorIndex://Connector Id
                    return "Connector Id";
                case (int)eCpAllowedVal.eSignalSpecIndex_ChargingStackLevelMax:
                    return "Max Stack level";
                case (int)eCpAllowedVal.eSignalSpecIndex_ChargingScheduleAllowedRateUnit:
                    return "Schedule Allowed Charging Rate Unit";
                case (int)eCpAllowedVal.eSignalSpecIndex_ChargingPeriodMax:
                    return "Schedule Max Periods";
                case (int)eCpAllowedVal.eSignalSpecIndex_ChargingProfilesInstalledMax:
                    return "Max Charging Profiles Installed";
                case (int)eCpAllowedVal.eSignalSpecIndex_SmartChargingOperation:
                    return "Smart Charging Operation Error";
                default:
                    // An unknown index gives an empty name. Combined with an empty prefix, the row
                    // label is then empty as well.
                    return "";
            }
        }
        public override bool NeedRecreateSignals(Version projVersion)
        {
            if (projVersion == new Version("0.0.0.0") || projVersion < GetSWVersion())
                return true;
            return false;
        }
        /// <summary>
        /// Rebuilds every signal table from the current charger list and working mode, then puts
        /// back which signals the user had enabled. The order matters. The user objects are
        /// captured first because InitializeSignals replaces the tables, and RestoreUserConfig must
        /// run last because it looks up rows in the rebuilt tables.
        /// </summary>
        public override void RecreateSignals(Version projVersion)
        {
            // Clears operations, filters and remappings before the rebuild, because those entries
            // refer to rows by position and would point at the wrong signals once the table is
            // regenerated.
            InitializeConversions();
            // ToList takes a snapshot of the current objects before InitializeSignals rebuilds the
            // live lists. Without it, the restore step would compare the new table against itself.
            List<MbsObject> _userMBSObjects = mInternal.MbsObjects.ToList();
            // Both snapshots are taken before any rebuild. Element i of each list therefore
            // describes the same old row, and RestoreUserConfig depends on that pairing.
            List<OcppObject> _userOCPPObjects = mExternal.OcppObjects.ToList();
            // EventArgs is passed only to satisfy the handler-style signature. The call rebuilds
            // the per-charger rows from mExternal.ChargersList.
            InitializeSignals(mExternal.ChargersList, new EventArgs());
            // Global signals are added only in OCPP working mode. In any other mode the rebuilt
            // table holds the per-charger rows alone, and user settings for global rows find no
            // match.
            if (mExternal.WorkingMode == OCPPWorkingMode.MB_SERVER_AS_OCPP_CENTRAL_SYSTEM)
                InitializeGlobalSignals();
            RestoreUserConfig(_userMBSObjects, _userOCPPObjects);
        }

        /// <summary>
        /// Copies only the IsEnabled flag from each pre-rebuild Modbus object onto the freshly
        /// built object that sits at the same charger, connector, signal spec and signal index.
        /// Every other field keeps the value the new table gives it. Both lists must be
        /// index-aligned: element i of _userMBSObjects describes the same row as element i of
        /// _userOCPPObjects. The loop walks the Modbus count but reads the OCPP list with the same
        /// index.
        /// </summary>
        private void RestoreUserConfig(List<MbsObject> _userMBSObjects, List<OcppObject> _userOCPPObjects)
        {
            // Objects with no match in the rebuilt table are dropped silently, for example a
            // charger or connector that no longer exists. Their enabled state is lost rather than
            // carried to another row.
            for (int i = 0; i < _userMBSObjects.Count; i++)
            {
                //Take the equivalent new objects
                int equivalentObjIndex = mExternal.OcppObjects.FindIndex(x => x.ChargerIndex == _userOCPPObjects[i].ChargerIndex && x.ConnectorIndex == _userOCPPObjects[i].ConnectorIndex && x.SignalSpecIndex == _userOCPPObjects[i].SignalSpecIndex && x.SignalIndex == _userOCPPObjects[i].SignalIndex);
                // FindIndex returns -1 when no new OCPP object matches all four keys, so such rows
                // are skipped. The index found in the OCPP list is then used directly in
                // mInternal.MbsObjects, which relies on both rebuilt tables staying in the same
                // row order.
                if (equivalentObjIndex != -1)
                {
                    // A copy is built and stored back instead of setting the flag in place, so the
                    // list slot ends up holding a new instance.
                    MbsObject _updateObj = new MbsObject(mInternal.MbsObjects[equivalentObjIndex]);
                    // If two old rows share all four keys, both map to the same new row. The later
                    // one in the loop then decides its IsEnabled value.
                    _updateObj.IsEnabled = _userMBSObjects[i].IsEnabled;
                    // Replacing the slot means that any other reference to the object that was in
                    // the list no longer reflects the list after the restore.
                    mInternal.MbsObjects[equivalentObjIndex] = _updateObj;
                }
            }
        }

        /// <summary>
        /// Empties the three conversion collections in place, with no other effect. Anything
        /// holding a reference to mOperations, mFilters or mRemappings sees them empty afterwards.
        /// </summary>
        private void InitializeConversions()
        {
            mOperations.Clear();
            mFilters.Clear();
            mRemappings.Clear();
        }
        /// <summary>
        /// Tells the grid whether to draw a separator above row objIndex. A border is drawn only
        /// where the charger changes from the previous row lastIndex, so each charger's signals
        /// appear as one block.
        /// </summary>
        public override bool IncludeTableBorder(int objIndex, int lastIndex)
        {
            // For example, if rows 4 and 5 belong to charger 1 and row 6 to charger 2, calling
            // with objIndex 6 and lastIndex 5 returns true, while 5 and 4 returns false.
            try
            {
                // objIndex equal to Count means one past the last row. The method returns no
                // border instead of indexing past the end.
                if (objIndex == mExternal.OcppObjects.Count)
                    return false;

                // Only ChargerIndex is compared, so a change of connector inside the same charger
                // draws no border.
                if (mExternal.OcppObjects[objIndex].ChargerIndex != mExternal.OcppObjects[lastIndex].ChargerIndex)
                    return true;
                else
                    return false;
            }
            catch (Exception ex)
            {
                // Any failure, such as an out-of-range lastIndex, is logged and treated as "no
                // border", so drawing the grid never throws from here.
                SessionLog.WriteError(ex);
                return false;
            }
        }

        /// <summary>
        /// Row checks are passed straight to the side that owns the columns. isCorrect is set by
        /// that side.
        /// </summary>
        public override DataGridViewRow CheckInternalRow(DataGridViewRow tempDataRow, int indexChanged, ref bool isCorrect)
        {
            // This class adds no checks of its own. Whichever of the two methods the grid calls
            // decides which side's rules apply to the edited row.
            return mInternal.CheckThisRow(tempDataRow, indexChanged, ref isCorrect);
        }
        public override DataGridViewRow CheckExternalRow(DataGridViewRow tempDataRow, int indexChanged, ref bool isCorrect)
        {
            // This is the same pass-through for the external columns. The row and indexChanged are
            // handed over unchanged.
            return mExternal.CheckThisRow(tempDataRow, indexChanged, ref isCorrect);
        }
        /// <summary>
        /// Grid columns are laid out as the Internal columns first, then the External columns, then
        /// factory columns. A global column index is mapped to the owning side and shifted to that
        /// side's local index. For example, with 6 internal and 4 external columns, column 7 is
        /// external column 1 and column 10 is a factory column.
        /// </summary>
        public override bool ValidateCell(int colIndex, int rowIndex, object formattedValue, out string errorMessage)
        {
            // The error message is set to empty up front so the out parameter is always assigned,
            // including on the path for factory columns.
            errorMessage = "";
            // The row-validation result is required by CheckAllowedValue's signature but is not
            // used here.
            RowValidation _temp;
            // The test is strictly less-than. With 6 internal columns, index 5 is the last
            // internal one and index 6 goes on to the external test.
            if (colIndex < mInternal.ColumnsCount) //inside of the mInternal.Columns count means that is a normal colum from Internal.
                return mInternal.CheckAllowedValue(colIndex, rowIndex, formattedValue, out errorMessage, out _temp);
            // The column is shifted by the internal column count so that mExternal sees indexes
            // starting from 0.
            if (colIndex >= mInternal.ColumnsCount && colIndex < (mInternal.ColumnsCount + mExternal.ColumnsCount))
                return mExternal.CheckAllowedValue(colIndex - mInternal.ColumnsCount, rowIndex, formattedValue, out errorMessage, out _temp);

            //If we are here, it means the colIndex is a factory, that goes hidden
            return true;
        }

        /// <summary>
        /// With HideDisabledRows set, a row stays visible only when its charger device is enabled
        /// and its Modbus object is enabled. objCfgId must be a valid index into both OcppObjects
        /// and MbsObjects, which share row positions.
        /// </summary>
        internal override void ApplyRowVisualization(DataGridViewRow row, int objCfgId)
        {
            // The device check runs first, and && skips the MbsObject lookup whenever the charger
            // is disabled, so such rows are hidden regardless of their own flag.
            if (HideDisabledRows)
                row.Visible = mExternal.IsEnabledDevice(mExternal.OcppObjects[objCfgId]) && mInternal.MbsObjects[objCfgId].IsEnabled;
            else
                row.Visible = true;
        }

        /// <summary>
        /// Returns true unconditionally. It does not depend on the charger list or the working
        /// mode.
        /// </summary>
        public override bool DnsEnabled()
        {
            return true;
        }

        public override bool CheckBWCompatibility(DiscoveredDevice connectedDevice)
        {
            try
            {
                // AppVersion must be parseable as "major.minor[.build[.revision]]". A null, empty
                // or malformed string throws and falls to the catch.
                if (new Version(connectedDevice.AppVersion) < new Version("1.0.5.0"))
                {
                    // An older device is reported through the return value alone. Nothing is
                    // logged on this path, unlike the parse failure below.
                    return false;
                }
                else
                    return true;
            }
            catch (Exception ex)
            {
                // Only the message is logged, not the full exception.
                SessionLog.WriteError("Unable to execute CheckBWCompatibility: Error -> " + ex.Message);
                // When the version cannot be read, the device is treated as compatible, so an
                // unreadable version never blocks the connection.
                return true;
            }
        }

        /// <summary>
        /// Feature switches read by the shared project UI. This gateway shows an image, gateway
        /// information, licenses and order codes, but has no model selector.
        /// </summary>
        public override bool HasGatewayImage => true;
        /// <summary>
        /// Each switch is a constant expression-bodied property, so its answer never changes at run
        /// time.
        /// </summary>
        public override bool HasModelSelector => false;
        public override bool HasGatewayInformation => true;
        public override bool HasSupportedLicenses => true;
        public override bool HasSupportedOrderCodes => true;

        /// <summary>
        /// No image path is supplied, although HasGatewayImage is true.
        /// </summary>
        public override string GetImagePath => null;

        /// <summary>
        /// License options shown to the user. The dual-template argument does not change the
        /// result.
        /// </summary>
        public override string[] GetAvailableLicense(bool isDualTemplate = false)
        {
            // Two fixed labels are returned in this order. A new array is built on every call, so
            // a caller that changes it does not affect later calls.
            return new string[] { "1 charger", "20 chargers" };
        }

        /// <summary>
        /// Only one order-code pattern exists for this gateway, whatever the dual-template
        /// argument.
        /// </summary>
        public override string[] GetOrderCodes(bool isDualTemplate = false)
        {
            // A new one-element array is built on each call. The pattern text is returned
            // unchanged, and this class does not parse or expand it.
            return new string[] { "INMBSOCP***vv00" };
        }
    }
}
