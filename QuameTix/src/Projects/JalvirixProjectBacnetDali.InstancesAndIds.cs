using QuameTix.Protocols.BAC;
using QuameTix.Protocols.DALI;
using QuameTix.Protocols.DALI.Inputs;
using System;
using System.Linq;

namespace QuameTix.Projects
{
    public partial class JalvirixProjectBacnetDali : IntesisProject
    {
        /// <summary>
        /// Create inputs for broadcast with parameters
        /// </summary>
        /// <param name="portIndex">port index where the object will be insterted</param>
        /// <param name="configID">the maximum configID for the list where the objects will be inserted, if -1 the BAC list will be used</param>
        private void CreateSignalsWithParamsBroadcast(int portIndex, int configID)
        {
            // Holds the next configID to hand out. The counter is shared by the BAC and DALI
            // calls, but it is reset between them at line 66.
            int lBacObjectIndex;

            // -1 means append after every BAC object already in the project. Any other value is a
            // slot that CalculteIdToInsertBroadcast has already worked out.
            if (configID == -1)
            {
                lBacObjectIndex = this.mInternal.BacObjects.Count;
            }
            else
            {
                lBacObjectIndex = configID;
            }

            // All fourteen broadcast points on both sides are created with the BDCAST signal type.
            // The last BAC call does not advance the counter, so a start of 100 gives BAC
            // configIDs 100 to 113.
            DaliSignalType type = DaliSignalType.BDCAST;
            //Creation of parameter - brightness
            this.CreateDALIBacNetObject(-1, -1, SIG_BAC_DALI_BDCAST_ARCPOWER_LVL, portIndex, lBacObjectIndex++, type, BacnetType.AO, true, SIG_BAC_DALI_BDCAST_SET_FADETIME, 255, true, true);
            //Creation of signal - on / off
            this.CreateDALIBacNetObject(-1, -1, SIG_BAC_DALI_BDCAST_ARC_POWER_ONOFF, portIndex, lBacObjectIndex++, type, BacnetType.BO, true, -1, 2, true, true);
            //Creation of signal - DOWN / UP
            this.CreateDALIBacNetObject(-1, -1, SIG_BAC_DALI_BDCAST_STEP_UPDOWN, portIndex, lBacObjectIndex++, type, BacnetType.BO, true, -1, 3, true, true);
            //Creation of signal - recall min level
            this.CreateDALIBacNetObject(-1, -1, SIG_BAC_DALI_BDCAST_RECALL_MINLEVEL, portIndex, lBacObjectIndex++, type, BacnetType.BO, true, -1, 4, true, true);
            //Creation of signal - recall max level
            this.CreateDALIBacNetObject(-1, -1, SIG_BAC_DALI_BDCAST_RECALL_MAXLEVEL, portIndex, lBacObjectIndex++, type, BacnetType.BO, true, -1, 5, true, true);

            //Creation of signal - go to scene
            this.CreateDALIBacNetObject(-1, -1, SIG_BAC_DALI_BDCAST_GOTO_SCENE, portIndex, lBacObjectIndex++, type, BacnetType.AO, true, SIG_BAC_DALI_BDCAST_STORE_CURRLVL_ASSCENE, 255, true, true);
            //Creation of parameter - store current level as a scene
            this.CreateDALIBacNetObject(-1, -1, SIG_BAC_DALI_BDCAST_STORE_CURRLVL_ASSCENE, portIndex, lBacObjectIndex++, type, BacnetType.AO, true, SIG_BAC_DALI_BDCAST_STORE_CURRLVL_ASSCENE, 255, true, true);
            //Creation of parameter - remove scene
            this.CreateDALIBacNetObject(-1, -1, SIG_BAC_DALI_BDCAST_CLEARREMOVE_SCENE, portIndex, lBacObjectIndex++, type, BacnetType.AO, true, SIG_BAC_DALI_BDCAST_STORE_CURRLVL_ASSCENE, 255, true, true);

            //Creation of parameter - fade time
            this.CreateDALIBacNetObject(-1, -1, SIG_BAC_DALI_BDCAST_SET_FADETIME, portIndex, lBacObjectIndex++, type, BacnetType.AO, true, SIG_BAC_DALI_BDCAST_STORE_CURRLVL_ASSCENE, 255, true, true);
            //Creation of parameter - fade rate
            this.CreateDALIBacNetObject(-1, -1, SIG_BAC_DALI_BDCAST_SET_FADERATE, portIndex, lBacObjectIndex++, type, BacnetType.AO, true, SIG_BAC_DALI_BDCAST_STORE_CURRLVL_ASSCENE, 255, true, true);
            //Creation of parameter - min brighness
            this.CreateDALIBacNetObject(-1, -1, SIG_BAC_DALI_BDCAST_SET_MINLVL, portIndex, lBacObjectIndex++, type, BacnetType.AO, true, SIG_BAC_DALI_BDCAST_SET_FADETIME, 255, true, true);
            //Creation of parameter - max brighness
            this.CreateDALIBacNetObject(-1, -1, SIG_BAC_DALI_BDCAST_SET_MAXLVL, portIndex, lBacObjectIndex++, type, BacnetType.AO, true, SIG_BAC_DALI_BDCAST_SET_FADETIME, 255, true, true);
            //Creation of parameter - power on level
            this.CreateDALIBacNetObject(-1, -1, SIG_BAC_DALI_BDCAST_SET_POWERON_LVL, portIndex, lBacObjectIndex++, type, BacnetType.AO, true, SIG_BAC_DALI_BDCAST_SET_FADETIME, 255, true, true);
            //Creation of parameter - system failure level
            this.CreateDALIBacNetObject(-1, -1, SIG_BAC_DALI_BDCAST_SET_SYSFAILURE_LVL, portIndex, lBacObjectIndex, type, BacnetType.AO, true, SIG_BAC_DALI_BDCAST_SET_FADETIME, 255, true, true);


            // The DALI-side objects restart from the same configID as the BAC side, so each
            // broadcast BAC point and its DALI object share a configID. With -1, each side is
            // numbered from its own list count, so the two sides can start at different numbers.
            if (configID == -1)
            {
                lBacObjectIndex = this.mExternal.DlObjects.Count;
            }
            else
            {
                lBacObjectIndex = configID;
            }

            //Creation of parameter - brightness
            this.mExternal.CreateDaliObject(lBacObjectIndex++, portIndex, -1, -1, -1, -1, -1, false, true, false, 128, SIG_BAC_DALI_BDCAST_ARCPOWER_LVL, type, DaliReadType.NONE);
            //Creation of signal - on / off
            this.mExternal.CreateDaliObject(lBacObjectIndex++, portIndex, -1, -1, -1, -1, -1, false, true, false, 129, SIG_BAC_DALI_BDCAST_ARC_POWER_ONOFF, type, DaliReadType.NONE);
            //Creation of signal - DOWN / UP
            this.mExternal.CreateDaliObject(lBacObjectIndex++, portIndex, -1, -1, -1, -1, -1, false, true, false, 130, SIG_BAC_DALI_BDCAST_STEP_UPDOWN, type, DaliReadType.NONE);

            //Creation of signal - recall min level
            this.mExternal.CreateDaliObject(lBacObjectIndex++, portIndex, -1, -1, -1, -1, -1, false, true, false, 131, SIG_BAC_DALI_BDCAST_RECALL_MINLEVEL, type, DaliReadType.NONE);
            //Creation of signal - recall max level
            this.mExternal.CreateDaliObject(lBacObjectIndex++, portIndex, -1, -1, -1, -1, -1, false, true, false, 132, SIG_BAC_DALI_BDCAST_RECALL_MAXLEVEL, type, DaliReadType.NONE);

            //Creation of signal - go to scene
            this.mExternal.CreateDaliObject(lBacObjectIndex++, portIndex, -1, -1, -1, -1, -1, false, true, false, 133, SIG_BAC_DALI_BDCAST_GOTO_SCENE, type, DaliReadType.NONE);
            //Creation of parameter - store current level as a scene
            this.mExternal.CreateDaliObject(lBacObjectIndex++, portIndex, -1, -1, -1, -1, -1, false, true, false, 134, SIG_BAC_DALI_BDCAST_STORE_CURRLVL_ASSCENE, type, DaliReadType.NONE);
            //Creation of parameter - remove scene
            this.mExternal.CreateDaliObject(lBacObjectIndex++, portIndex, -1, -1, -1, -1, -1, false, true, false, 135, SIG_BAC_DALI_BDCAST_CLEARREMOVE_SCENE, type, DaliReadType.NONE);

            //Creation of parameter - fade time
            this.mExternal.CreateDaliObject(lBacObjectIndex++, portIndex, -1, -1, -1, -1, -1, false, true, false, 137, SIG_BAC_DALI_BDCAST_SET_FADETIME, type, DaliReadType.NONE);
            //Creation of parameter - fade rate
            this.mExternal.CreateDaliObject(lBacObjectIndex++, portIndex, -1, -1, -1, -1, -1, false, true, false, 136, SIG_BAC_DALI_BDCAST_SET_FADERATE, type, DaliReadType.NONE);
            //Creation of parameter - min brighness
            this.mExternal.CreateDaliObject(lBacObjectIndex++, portIndex, -1, -1, -1, -1, -1, false, true, false, 138, SIG_BAC_DALI_BDCAST_SET_MINLVL, type, DaliReadType.NONE);
            //Creation of parameter - max brighness
            this.mExternal.CreateDaliObject(lBacObjectIndex++, portIndex, -1, -1, -1, -1, -1, false, true, false, 139, SIG_BAC_DALI_BDCAST_SET_MAXLVL, type, DaliReadType.NONE);
            //Creation of parameter - power on level
            this.mExternal.CreateDaliObject(lBacObjectIndex++, portIndex, -1, -1, -1, -1, -1, false, true, false, 140, SIG_BAC_DALI_BDCAST_SET_POWERON_LVL, type, DaliReadType.NONE);
            //Creation of parameter - system failure level
            this.mExternal.CreateDaliObject(lBacObjectIndex++, portIndex, -1, -1, -1, -1, -1, false, true, false, 141, SIG_BAC_DALI_BDCAST_SET_SYSFAILURE_LVL, type, DaliReadType.NONE);
        }

        /// <summary>
        /// Create inputs for instance with parameters
        /// </summary>
        /// <param name="lPortIndex">port index where the object will be insterted</param>
        /// <param name="inputDeviceIndex">input device index id where the instance will be inserted</param>
        /// <param name="instance">instance what will be added</param>
        /// <param name="configID">the maximum configID for the list where the objects will be inserted, if -1 the BAC list will be used</param>
        /// <param name="inputDeviceToClone">input device index id to clone, -1 kf no need to clone</param>
        /// <param name="instanceToClone">instance to clone, -1 kf no need to clone</param>
        private void CreateSignalsWithParamsInstance(int lPortIndex, int inputDeviceIndex, DaliInstance instance
                                                   , int configID, int inputDeviceToClone = -1, int instanceToClone = -1)
        {
            // Same numbering scheme as the broadcast method. One counter is reset between the BAC
            // side and the DALI side.
            int lBacObjectIndex;

            // -1 appends after the existing BAC objects. Any other value is the slot from
            // CalculteIdToInsertInstance.
            if (configID == -1)
            {
                lBacObjectIndex = this.mInternal.BacObjects.Count;
            }
            else
            {
                lBacObjectIndex = configID;
            }

            // Occupancy, light and absolute-ID instances each create one BAC object at the start
            // index. Push buttons create eight, from start to start+7. These counts match
            // GetSignalsToAddInstance, and the two must change together.
            if (instance.Type == DaliInstanceType.OCCUPANCY)
            {
                //Creation of a BacNet object for Occupancy - AutoOff/OnStep option
                this.CreateDALIBacNetObject(inputDeviceIndex, instance.Index, SIG_BAC_DALI_OCC_INPVALUE, lPortIndex, lBacObjectIndex, DaliSignalType.INSTANCE, BacnetType.MI, true, -1, 0
                                            , false, false, instanceToClone, inputDeviceToClone);
            }
            else if (instance.Type == DaliInstanceType.LIGHT)
            {
                //Creation of a BacNet object for Light - AutoOff/OnStep option
                this.CreateDALIBacNetObject(inputDeviceIndex, instance.Index, SIG_BAC_DALI_LIGHT_INPVALUE, lPortIndex, lBacObjectIndex, DaliSignalType.INSTANCE, BacnetType.AI, true, SIG_BAC_DALI_EMG_DURATIONTEST_RES, -1
                                            , false, false, instanceToClone, inputDeviceToClone);
            }
            else if (instance.Type == DaliInstanceType.PUSH_BUTTONS)
            {
                //Creation of a BacNet object for Push - Release
                this.CreateDALIBacNetObject(inputDeviceIndex, instance.Index, SIG_BAC_DALI_PUSH_RELEASED, lPortIndex, lBacObjectIndex++, DaliSignalType.INSTANCE, BacnetType.BI, true, -1, SIG_BAC_DALI_CLEARREMOVE_SCENE
                                            , false, false, instanceToClone, inputDeviceToClone, -1, -1, true, 0);
                //Creation of a BacNet object for Push - Pressed
                this.CreateDALIBacNetObject(inputDeviceIndex, instance.Index, SIG_BAC_DALI_PUSH_PRESSED, lPortIndex, lBacObjectIndex++, DaliSignalType.INSTANCE, BacnetType.BI, true, -1, 20
                                            , false, false, instanceToClone, inputDeviceToClone, -1, -1, true, 1);
                //Creation of a BacNet object for Push - Shortpress
                this.CreateDALIBacNetObject(inputDeviceIndex, instance.Index, SIG_BAC_DALI_PUSH_SHORT_PRESS, lPortIndex, lBacObjectIndex++, DaliSignalType.INSTANCE, BacnetType.BI, true, -1, SIG_BAC_DALI_SET_FADERATE
                                            , false, false, instanceToClone, inputDeviceToClone, -1, -1, true, 2);
                //Creation of a BacNet object for Push - DoublePress
                this.CreateDALIBacNetObject(inputDeviceIndex, instance.Index, SIG_BAC_DALI_PUSH_DOUBLE_PRESS, lPortIndex, lBacObjectIndex++, DaliSignalType.INSTANCE, BacnetType.BI, true, -1, SIG_BAC_DALI_SET_MINLVL
                                            , false, false, instanceToClone, inputDeviceToClone, -1, -1, true, 3);
                //Creation of a BacNet object for Push - LongpressStart
                this.CreateDALIBacNetObject(inputDeviceIndex, instance.Index, SIG_BAC_DALI_PUSH_LONG_PRESS_START, lPortIndex, lBacObjectIndex++, DaliSignalType.INSTANCE, BacnetType.BI, true, -1, SIG_BAC_DALI_SET_MAXLVL
                                            , false, false, instanceToClone, inputDeviceToClone, -1, -1, true, 4);
                //Creation of a BacNet object for Push - DALI_INST_PRESS_LONG_REP
                this.CreateDALIBacNetObject(inputDeviceIndex, instance.Index, SIG_BAC_DALI_PUSH_LONG_PRESS_REPEAT, lPortIndex, lBacObjectIndex++, DaliSignalType.INSTANCE, BacnetType.BI, true, -1, 24
                                            , false, false, instanceToClone, inputDeviceToClone, -1, -1, true, 5);
                //Creation of a BacNet object for Push - DALI_INST_PRESS_LONG_STOP
                this.CreateDALIBacNetObject(inputDeviceIndex, instance.Index, SIG_BAC_DALI_PUSH_LONG_PRESS_STOP, lPortIndex, lBacObjectIndex++, DaliSignalType.INSTANCE, BacnetType.BI, true, -1, SIG_BAC_DALI_SET_SYSFAILURE_LVL
                                            , false, false, instanceToClone, inputDeviceToClone, -1, -1, true, 6);
                //Creation of a BacNet object for Push - DALI_INST_PRESS_SYMBOL24
                this.CreateDALIBacNetObject(inputDeviceIndex, instance.Index, SIG_BAC_DALI_PUSH_FREE_STUCK, lPortIndex, lBacObjectIndex, DaliSignalType.INSTANCE, BacnetType.BI, true, -1, SIG_BAC_DALI_BURNINTIME_PERIOD
                                            , false, false, instanceToClone, inputDeviceToClone, -1, -1, false, 7);
            }
            else if (instance.Type == DaliInstanceType.ABSOLUTE_ID)
            {
                //Calculate BMS Signal type
                if (instance.AbsolutConfig.BmsSignal == DaliBmsSignalAbs.PERCENTAGE)
                {
                    // Percentage and absolute value differ only in the signal constant passed before the
                    // -1. Both stay AI objects.
                    this.CreateDALIBacNetObject(inputDeviceIndex, instance.Index, SIG_BAC_DALI_ABS_INPVALUE, lPortIndex, lBacObjectIndex, DaliSignalType.INSTANCE, BacnetType.AI, true, SIG_BAC_DALI_BDCAST_SET_FADETIME, -1
                                                , false, false, instanceToClone, inputDeviceToClone);
                }
                else
                {
                    // An absolute value takes this branch.
                    this.CreateDALIBacNetObject(inputDeviceIndex, instance.Index, SIG_BAC_DALI_ABS_INPVALUE, lPortIndex, lBacObjectIndex, DaliSignalType.INSTANCE, BacnetType.AI, true, SIG_BAC_DALI_BDCAST_STORE_CURRLVL_ASSCENE, -1
                                                , false, false, instanceToClone, inputDeviceToClone);
                }
            }

            // The DALI side reuses the caller's configID, so each instance's BAC and DALI objects
            // pair up by number. With -1, the DALI list count is used instead.
            if (configID == -1)
            {
                lBacObjectIndex = this.mExternal.DlObjects.Count;
            }
            else
            {
                lBacObjectIndex = configID;
            }

            // The value passed just before the signal constant is 0, 1, 2 or 3 for occupancy,
            // light, push buttons and absolute ID in turn.
            if (instance.Type == DaliInstanceType.OCCUPANCY)
            {
                //Creation subobject with no hard value
                this.mExternal.CreateDaliObject(lBacObjectIndex, lPortIndex, -1, -1, -1, inputDeviceIndex, instance.Index, false, true, true
                                               , 0, SIG_BAC_DALI_OCC_INPVALUE, DaliSignalType.INSTANCE, DaliReadType.NONE);
            }
            else if (instance.Type == DaliInstanceType.LIGHT)
            {
                // Mask conversions are asked for only when the port has both instance events and
                // instance polling enabled. If either is off, the plain conversion is generated.
                bool lUseMaskConversions = this.mExternal.PortsList[lPortIndex].EnableInstEvents && this.mExternal.PortsList[lPortIndex].EnableInstPoll;
                // GenerateConversion may return null. In that case no operation is stored and the
                // DALI object gets -1.
                var conversion = instance.LightConfig.Calibration.GenerateConversion(instance.Resolution, lUseMaskConversions);

                // -1 is passed to CreateDaliObject when there is no conversion.
                int index = -1;
                if (conversion != null)
                {
                    // The conversion's index is its position in mOperations before the Add. This
                    // holds only while mOperations is appended to and never reordered or removed
                    // from. Example: with 3 operations stored, the new one gets index 3.
                    conversion.Index = this.mOperations.Count;
                    index = this.mOperations.Count;
                    this.mOperations.Add(conversion);
                }

                //Creation subobject with no hard value
                this.mExternal.CreateDaliObject(lBacObjectIndex, lPortIndex, -1, -1, -1, inputDeviceIndex, instance.Index, false, true, true
                                               , 1, SIG_BAC_DALI_LIGHT_INPVALUE, DaliSignalType.INSTANCE, DaliReadType.NONE, index);

            }
            else if (instance.Type == DaliInstanceType.PUSH_BUTTONS)
            {
                //Created object for source release (object "Idle")
                this.mExternal.CreateDaliObject(lBacObjectIndex++, lPortIndex, -1, -1, -1, inputDeviceIndex, instance.Index, false, true, true
                                               , 2, SIG_BAC_DALI_PUSH_RELEASED, DaliSignalType.INSTANCE, DaliReadType.NONE, 5);
                //Created object for source press (object "Press")
                this.mExternal.CreateDaliObject(lBacObjectIndex++, lPortIndex, -1, -1, -1, inputDeviceIndex, instance.Index, false, true, true
                                               , 2, SIG_BAC_DALI_PUSH_PRESSED, DaliSignalType.INSTANCE, DaliReadType.NONE, 6);
                //Created object for source short press (object "ShortPress")
                this.mExternal.CreateDaliObject(lBacObjectIndex++, lPortIndex, -1, -1, -1, inputDeviceIndex, instance.Index, false, true, true
                                               , 2, SIG_BAC_DALI_PUSH_SHORT_PRESS, DaliSignalType.INSTANCE, DaliReadType.NONE, 7);
                //Created object for source double press (object "DoublePress")
                this.mExternal.CreateDaliObject(lBacObjectIndex++, lPortIndex, -1, -1, -1, inputDeviceIndex, instance.Index, false, true, true
                                               , 2, SIG_BAC_DALI_PUSH_DOUBLE_PRESS, DaliSignalType.INSTANCE, DaliReadType.NONE, 8);
                //Created object for source Long press start (object "Down Arc Power")
                this.mExternal.CreateDaliObject(lBacObjectIndex++, lPortIndex, -1, -1, -1, inputDeviceIndex, instance.Index, false, true, true
                                               , 2, SIG_BAC_DALI_PUSH_LONG_PRESS_START, DaliSignalType.INSTANCE, DaliReadType.NONE, 9);
                //Created object for source Long press repead (object "Up30Arc Power Control")
                this.mExternal.CreateDaliObject(lBacObjectIndex++, lPortIndex, -1, -1, -1, inputDeviceIndex, instance.Index, false, true, true
                                               , 2, SIG_BAC_DALI_PUSH_LONG_PRESS_REPEAT, DaliSignalType.INSTANCE, DaliReadType.NONE, SIG_BAC_DALI_FADETIME);
                //Created object for source Long press stop (object "Down30 Arc Power Control")
                this.mExternal.CreateDaliObject(lBacObjectIndex++, lPortIndex, -1, -1, -1, inputDeviceIndex, instance.Index, false, true, true
                                               , 2, SIG_BAC_DALI_PUSH_LONG_PRESS_STOP, DaliSignalType.INSTANCE, DaliReadType.NONE, SIG_BAC_DALI_FADERATE);
                //Created objects for source lamp output failure (object "Free / Stuck")
                int[] lDestinationSignals = { SIG_BAC_DALI_ARC_POWERLVL, SIG_BAC_DALI_ARC_POWERONOFF };
                // The free/stuck object is the last of the eight and reuses the un-incremented
                // index. It takes an array of two destination signals rather than a single value,
                // unlike the seven objects above it.
                this.mExternal.CreateDaliObject(lBacObjectIndex, lPortIndex, -1, -1, -1, inputDeviceIndex, instance.Index, false, true, true
                                                , 2, SIG_BAC_DALI_PUSH_FREE_STUCK, DaliSignalType.INSTANCE, DaliReadType.NONE, lDestinationSignals);
            }
            else if (instance.Type == DaliInstanceType.ABSOLUTE_ID)
            {
                //Calculate conversion
                int index = -1;

                // Only percentage instances get a conversion operation. Absolute values keep
                // index -1.
                if (instance.AbsolutConfig.BmsSignal == DaliBmsSignalAbs.PERCENTAGE)
                {
                    // This index is handled the same way as in the light branch: the position in
                    // mOperations before the Add, or -1 if null.
                    var conversion = instance.AbsolutConfig.GenerateConversion(instance.Resolution);
                    if (conversion != null)
                    {
                        // The index is taken before the Add, so it equals the new element's
                        // position.
                        conversion.Index = this.mOperations.Count;
                        index = this.mOperations.Count;
                        this.mOperations.Add(conversion);
                    }
                }

                //Creation subobject with no hard value
                this.mExternal.CreateDaliObject(lBacObjectIndex, lPortIndex, -1, -1, -1, inputDeviceIndex, instance.Index, false, true, true
                                               , 3, SIG_BAC_DALI_ABS_INPVALUE, DaliSignalType.INSTANCE, DaliReadType.NONE, index);
            }
        }

        #region Functions for ECG, GROUP & INSTANCE Generation
        /// <summary>
        /// Get the number of signals to be added for this DALI device (based on its capabilities)
        /// </summary>
        /// <returns>The number of signals for this device</returns>
        private int GetSignalsToAddECG(int portIndex, DaliEcg unit)
        {
            // The value returned is a count of signals, not a configID. Every ECG type starts from
            // the value of SIG_BAC_DALI_EMG_MODE, used here as a count.
            int result = 0; 

            //In all types of ECG
            result += SIG_BAC_DALI_EMG_MODE; 

            // A type not listed in this switch falls through and keeps only the base count.
            switch (unit.Type)
            {
                // Fluorescent and OTHER add nothing beyond the base count.
                case DaliTypeEcg.FLUORESCENT:
                    break;

                case DaliTypeEcg.EMERGENCY:
                    // Emergency units add a fixed 32 signals on top of the base.
                    result += 32;
                    break;

                case DaliTypeEcg.LED:
                    // LED units add the value of SIG_BAC_DALI_STEP_UPDOWN, used as a count.
                    result += SIG_BAC_DALI_STEP_UPDOWN;
                    break;

                case DaliTypeEcg.OTHER:
                    break;
            }
            // Example: an EMERGENCY unit returns SIG_BAC_DALI_EMG_MODE + 32.
            return result;
        }

        /// <summary>
        /// Get the number of signals to be added for this DALI group
        /// </summary>
        /// <returns>The number of signals for this group</returns>
        private int GetSignalsToAddGroup()
        {
            // Every group adds the same number of signals whatever its contents. The constant is
            // used as a count.
            return SIG_BAC_DALI_STEP_UPDOWN;
        }

        /// <summary>
        /// Get the number of signals to be added for this DALI instance
        /// </summary>
        /// <returns>The number of signals for this instance</returns>
        private int GetSignalsToAddInstance(DaliInstanceType type)
        {
            // Occupancy, light and absolute-ID instances each add one signal.
            int result = 1;
            if (type == DaliInstanceType.PUSH_BUTTONS)
            {
                // Push buttons add eight signals, one for each BAC object made in
                // CreateSignalsWithParamsInstance.
                result = 8;
            }
            else if (type == DaliInstanceType.UNKNOWN)
            {
                // An instance of unknown type gets no BAC object.
                result = 0;
            }
            return result;
        }

        /// <summary>
        /// Calculate the ID for this Lamp to be inserted, based on all its parent ConfigIDs and number of children
        /// </summary>
        /// <param name="portIndex">Port index of the parent, starting with 0</param>
        /// <param name="ecg">DALI lamp object</param>
        /// <returns>Valid configID to use</returns>
        private int CalculteIdToInsertECG(int portIndex, DaliEcg ecg)
        {
            // Objects that come before this lamp are everything on lower ports, plus non-group ECG
            // objects on the same port with a lower ECG index. Group, instance and broadcast
            // objects on this port are not counted, so the lamp lands right after the earlier
            // lamps.
            var DALIList = this.mExternal.DlObjects.Where(x => x.PortIndex < portIndex ||
                                                          (x.GroupIndex == -1 && x.PortIndex == portIndex && x.EcgIndex < ecg.Index && x.EcgIndex != -1)).ToList();
            // If nothing comes before the lamp (first lamp on port 0), numbering starts at 0.
            if (DALIList.Count == 0)
            {
                return 0;
            }

            // Taking the highest ConfigID rather than the list count means gaps in numbering do
            // not cause collisions with earlier objects. Example: if the earlier objects top out
            // at 41, the lamp gets 42.
            var objLastSince2 = DALIList.OrderByDescending(x => x.ConfigID).First();
            return (objLastSince2.ConfigID + 1);
        }

        /// <summary>
        /// Calculate the ID for this Group to be inserted, based on all its parent ConfigIDs and number of children
        /// </summary>
        /// <param name="portIndex">Port index of the parent, starting with 0</param>
        /// <param name="group">DALI group object</param>
        /// <returns>Valid configID to use</returns>
        private int CalculteIdToInsertGroup(int portIndex, DaliGroup group)
        {
            // Groups sort after every ECG object on their port and after groups with a lower
            // index. Lamps added later to the same port will therefore number after nothing but
            // lamps, and the groups must be shifted by the caller.
            var DALIList = this.mExternal.DlObjects.Where(x => (x.PortIndex < portIndex ||
                                                               (x.PortIndex == portIndex && x.EcgIndex != -1) ||
                                                               (x.PortIndex == portIndex && x.GroupIndex < group.Index && x.GroupIndex != -1))).ToList();

            // Nothing precedes the group, so it takes configID 0.
            if (DALIList.Count == 0)
            {
                return 0;
            }
            // The next free ID is one past the highest preceding ConfigID, whatever the list
            // order.
            return DALIList.OrderByDescending(x => x.ConfigID).First().ConfigID + 1;
        }

        /// <summary>
        /// Calculate the ID for this Broadcast to be inserted
        /// </summary>
        /// <param name="portIndex">Port index of the parent, starting with 0</param>
        /// <returns>Valid configID to use</returns>
        private int CalculteIdToInsertBroadcast(int portIndex)
        {
            // A broadcast is placed after everything already on its port and on all lower ports.
            // The order of creation on the port therefore decides which objects come before it.
            var DALIList = this.mExternal.DlObjects.Where(x => x.PortIndex <= portIndex).ToList();

            // No objects exist on this port or lower ones, so the broadcast takes configID 0.
            if (DALIList.Count == 0)
            {
                return 0;
            }
            // Example: if the highest ConfigID on ports up to this one is 57, the broadcast block
            // starts at 58.
            return DALIList.OrderByDescending(x => x.ConfigID).First().ConfigID + 1;
        }

        /// <summary>
        /// Calculate the ID for this Instance to be inserted, based on all its parent ConfigIDs, number of children and instance index
        /// </summary>
        /// <param name="inputDeviceIndex">Input device index of the parent, starting with 0</param>
        /// <param name="instance">Instance object</param>
        /// <returns>Valid configID to use</returns>
        private int CalculteIdToInsertInstance(int portIndex, int inputDeviceIndex, DaliInstance instance)
        {
            // Instances come after the port's error, ECG and group objects, and after instances of
            // lower input devices or lower instances of the same device. BDCAST objects on the
            // same port are not in this filter, so they do not push an instance's ID up.
            var DALIList = this.mExternal.DlObjects.Where(x => x.PortIndex < portIndex ||
                                                              (x.PortIndex == portIndex && x.Type == DaliSignalType.ERROR) ||
                                                              (x.PortIndex == portIndex && x.Type == DaliSignalType.ECG) ||
                                                              (x.PortIndex == portIndex && x.Type == DaliSignalType.GROUP) ||
                                                              (x.PortIndex == portIndex && x.Type == DaliSignalType.INSTANCE && (x.InputDeviceIndex < inputDeviceIndex ||
                                                                                                                                (x.InputDeviceIndex == inputDeviceIndex && x.InstanceIndex < instance.Index)))).ToList();
            // Nothing precedes the instance, so it takes configID 0.
            if (DALIList.Count == 0)
            {
                return 0;
            }
            // The result is the first configID of the instance's block. A push-button instance
            // then uses this ID and the seven after it.
            return DALIList.OrderByDescending(x => x.ConfigID).First().ConfigID + 1;
        }
        #endregion
    }
}
