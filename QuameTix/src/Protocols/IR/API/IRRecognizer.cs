/*
 * Sends a captured IR pulse buffer to a remote recognition service and reduces the answer to one
 * RCF id. Recognize hex-encodes the pulses behind an 8-byte length header and posts them as JSON
 * with the firmware id. It stages the response text in a temp file and parses it through
 * TryParseResultJsonFile and TryParseJsonFile. It returns one rcfId/state pair per recognized
 * entry, or an empty array with an error code. applyPriorities takes an array of that form and
 * picks a single id, preferring entries in STATE_DONE and reporting ambiguity through err; the
 * class keeps no static state between calls.
 */
using QuameTix.Protocols.IR.API.Models;
using Newtonsoft.Json;
using RestSharp;
using System;
using System.IO;
using System.Net;
using System.Reflection;
using System.Text;

namespace QuameTix.Protocols.IR.API
{
    public class IRRecognizer
    {
        /// <summary>
        /// Outcome codes of Recognize; applyPriorities also reuses the integer values 0, 1 and 2 of
        /// this enum as its err result.
        /// </summary>
        public enum IrRecognizerError
        {
            NoError = 0,
            BadRequest,
            ErrorConnectingToServer,
            CouldNotParseResponse,
            NoRcfRecognized,
            ApiError,
            WrongStatusCode,
        };

        /// <summary>
        /// pulseToAppDataResult values that applyPriorities acts on; an element with any other
        /// state value is skipped by its state machine.
        /// </summary>
        private const int STATE_DEFAULT = 4;
        private const int STATE_DONE = 2;

        /// <summary>
        /// States of applyPriorities: which of done and default have been seen, and whether once or
        /// more than once; the last member absorbs all further input.
        /// </summary>
        private enum processResultState_t
        {
            INIT = 0,
            HAVE_DONE,
            HAVE_MULTI_DONE,
            HAVE_DEFAULT,
            HAVE_MULTI_DEFAULT,
            HAVE_DONE_DEFAULT,
            HAVE_MULTI_DONE_DEFAULT,
            HAVE_DONE_MULTI_DEFAULT,
            HAVE_MULTI_DONE_MULTI_DEFAULT
        }
        public static processResultElement_t[] Recognize
            (string url, byte[] pulses, string userAgent, string firmwareId, out IrRecognizerError error, out int apiErrorCode )
        {
            // apiErrorCode is set to -1 here and no path below changes it.
            apiErrorCode = -1;

            // On every failure path this empty array is returned, so a caller can test error or
            // just Length.
            processResultElement_t[] result = new processResultElement_t[0];
            error = IrRecognizerError.NoError;

            string pulsesString = ByteArrayToHexString(pulses);

            // The header carries the payload byte count as a 32-bit big-endian value in the last
            // four of eight bytes: 3 pulse bytes give hex 'a1b2c3', length 6/2 = 3, header 00 00
            // 00 00 00 00 00 03 and irFrame '0000000000000003a1b2c3'.
            byte[] lengthBytes = BitConverter.GetBytes(pulsesString.Length / 2);
            // BitConverter follows host byte order, so on little-endian machines the bytes are
            // reversed to get big-endian order.
            if (BitConverter.IsLittleEndian)
                Array.Reverse(lengthBytes);

            byte[] lengthPaddedBytes = new byte[8];

            System.Array.Copy(lengthBytes, 0, lengthPaddedBytes, 4, 4);

            string irFrame = ByteArrayToHexString(lengthPaddedBytes) + pulsesString;

            string body = JsonConvert.SerializeObject
                        (new IrFrameApiModel()
                        {
                            firmware = firmwareId,
                            irFrame = irFrame
                        });

            // Headers for the WebClient; the request itself is sent by RestSharp below with its
            // own user agent and content type.
            WebHeaderCollection header = new WebHeaderCollection();
            header.Add(HttpRequestHeader.UserAgent, userAgent);
            header.Add(HttpRequestHeader.ContentType, "application/json");

            WebClient webClient = new WebClient();
            webClient.Headers = header;
            string responseJson = null;

            try
            {
                // Process-wide setting: forces TLS 1.2 for later ServicePointManager-based
                // connections, not only this one.
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;

                // The 'na' substitute reaches only the RestSharp client; the WebClient header was
                // already filled with the original value.
                if(string.IsNullOrEmpty(userAgent))
                    userAgent = "na";

                var client = new RestClient(WebAddress.Resolve(url));
                client.UserAgent = userAgent;
                var req = new RestRequest("", Method.POST);
                // The serialized JSON is sent as the raw POST body with a UTF-8 JSON content type.
                req.AddParameter("application/json; charset=utf-8", body, ParameterType.RequestBody);
                req.RequestFormat = DataFormat.Json;

                var resp = client.Execute(req);
                responseJson = resp.Content;

                // No response body at all counts as a connection error, whatever the HTTP status.
                if(string.IsNullOrEmpty(resp.Content))
                {
                    error = IrRecognizerError.ErrorConnectingToServer;
                    return result;
                }
            }
            catch(WebException ex)
            {
                SessionLog.WriteError("Error connecting to server / bad request", ex);

                // A WebException with no inner exception is classed as a bad request, one wrapping
                // a lower-level error as a connection failure.
                if(ex.InnerException == null)
                {
                    error = IrRecognizerError.BadRequest;
                }
                else
                {
                    error = IrRecognizerError.ErrorConnectingToServer;
                }

                return result;
            }
            catch (Exception ex)
            {
                SessionLog.WriteError("Error connecting to server", ex);
                error = IrRecognizerError.ErrorConnectingToServer;
                return result;
            }

            // Reflection lookup of a private field on WebClient's runtime type; if that field does
            // not exist there, the response is reported as unparseable even though it was
            // received.
            FieldInfo responseField = webClient.GetType().GetField("m_WebResponse", BindingFlags.Instance | BindingFlags.NonPublic);

            if (responseField == null)
            {
                error = IrRecognizerError.CouldNotParseResponse;
                return result;
            }

            // The response text goes into a uniquely named temp file because the parse helpers
            // read from a file path.
            string tempFile = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());

            File.WriteAllText(tempFile, responseJson);

            if (!TryParseResultJsonFile(tempFile, out var irResult, out var resultMessage))
            {
                error = IrRecognizerError.CouldNotParseResponse;
                return result;
            }

            // Removes the staged copy once it has been read into irResult.
            if (File.Exists(tempFile))
                File.Delete(tempFile);

            // Only a result string of exactly 'ok' (case-sensitive) with at least one recognition
            // entry yields data; anything else is NoRcfRecognized.
            if (irResult.result == null)
            {
                error = IrRecognizerError.NoRcfRecognized;
                return result;
            }

            if (!irResult.result.Equals("ok"))
            {
                error = IrRecognizerError.NoRcfRecognized;
                return result;
            }

            if (irResult.data.RecognitionResult.Count == 0)
            {
                error = IrRecognizerError.NoRcfRecognized;
                return result;
            }

            // One output element per entry, in the order the server sent them, with RcfID cast to
            // ushort and State to uint.
            result = new processResultElement_t[irResult.data.RecognitionResult.Count];

            for (int i = 0; i < result.Length; i++)
            {
                result[i].rcfId = (ushort)irResult.data.RecognitionResult[i].RcfID;
                result[i].pulseToAppDataResult = (uint)irResult.data.RecognitionResult[i].State;
            }

            webClient.Dispose();

            return result;
        }

        /// <summary>
        /// Lower-case, two hex digits per byte, no separator: {0x0A, 0xFF} gives '0aff' and an
        /// empty array gives an empty string.
        /// </summary>
        private static string ByteArrayToHexString(byte[] pulses)
        {
            StringBuilder hex = new StringBuilder(pulses.Length * 2);
            foreach (var b in pulses)
                hex.AppendFormat("{0:x2}", b);
            return hex.ToString();
        }
        /// <summary>
        /// Wraps TryParseJsonFile for IrResultApiModel: the fresh instance only supplies the target
        /// type and is replaced by the deserialized object. On failure resultMessage names the file
        /// and irResult still holds that placeholder; on success the message is 'ok'.
        /// </summary>
        private static bool TryParseResultJsonFile(string filePath, out IrResultApiModel irResult, out string resultMessage)
        {
            irResult = null;

            irResult = new IrResultApiModel();

            if (!TryParseJsonFile(filePath, irResult.GetType(), out var objResult, out resultMessage))
            {
                resultMessage = $"'{filePath}' could not be parsed:\n{resultMessage}";
                return false;
            }

            try
            {
                irResult = (IrResultApiModel)objResult;
            }
            catch (Exception ex)
            {
                SessionLog.WriteError($"Exception while casting '{filePath}' as {"IrResult"}:\n{ex.Message}", ex);
                resultMessage = $"Exception while casting '{filePath}' as {"IrResult"}:\n{ex.Message}";
                return false;
            }

            resultMessage = "ok";
            return true;
        }

        /// <summary>
        /// Deserializes the whole file into type with a default Newtonsoft JsonSerializer; any
        /// exception, such as a missing file or bad JSON, is logged and turned into false with a
        /// message, leaving obj null.
        /// </summary>
        private static bool TryParseJsonFile(string filePath, Type type, out object obj, out string resultMessage)
        {
            string path = filePath;

            obj = null;

            try
            {
                using (StreamReader sr = File.OpenText(path))
                {
                    JsonSerializer serializer = new JsonSerializer();
                    obj = serializer.Deserialize(sr, type);
                }
            }
            catch (Exception ex)
            {
                SessionLog.WriteError($"Exception while deserializing '{path}':\n{ex.Message}", ex);
                resultMessage = $"Exception while deserializing '{path}':\n{ex.Message}";
                return false;
            }

            resultMessage = "ok";
            return true;
        }

        /// <summary>
        /// Chooses one RCF id from recognition results by walking the array once through
        /// processResultState_t; array order decides which id counts as first for each state.
        /// </summary>
        public static int applyPriorities(processResultElement_t[] rcfs, ref int err, ref ushort resultRCF)
        {
            processResultState_t state = processResultState_t.INIT;
            // -1 survives only when no element had STATE_DONE or STATE_DEFAULT, an empty array
            // included; err and resultRCF are then left as passed in.
            int retVal = -1;

            int i = 0;

            // Each is written only on the transition that first sees its state, so both keep the
            // first occurrence.
            UInt16 done_rcf = 0;
            UInt16 default_rcf = 0;

            for (; i < rcfs.Length; i++)
            {
                ushort currentId = rcfs[i].rcfId;
                uint currentState = rcfs[i].pulseToAppDataResult;

                switch (state)
                {
                    //----------------------------------------------------------------//
                    // INIT
                    case processResultState_t.INIT:
                        if (currentState == STATE_DONE)
                        {
                            // Found the first done condition so save currentId as "done_rcf"
                            done_rcf = currentId;

                            // Then move to the state "done")
                            state = processResultState_t.HAVE_DONE;
                        }
                        else if (currentState == STATE_DEFAULT)
                        {
                            // Found default so save currentId as "default_rcf"
                            default_rcf = currentId;

                            // Then move to the state "default")
                            state = processResultState_t.HAVE_DEFAULT;
                        }
                        break;

                    //----------------------------------------------------------------//
                    // HAVE_DONE
                    case processResultState_t.HAVE_DONE:
                        if (currentState == STATE_DONE)
                        {
                            // found another done condition. Move to the state "multi" done.
                            state = processResultState_t.HAVE_MULTI_DONE;
                        }
                        else if (currentState == STATE_DEFAULT)
                        {
                            default_rcf = currentId;

                            // Then move to the state "done+default")
                            state = processResultState_t.HAVE_DONE_DEFAULT;
                        }
                        break;

                    //----------------------------------------------------------------//
                    // HAVE_MULTI_DONE
                    case processResultState_t.HAVE_MULTI_DONE:
                        if (currentState == STATE_DEFAULT)
                        {
                            default_rcf = currentId;

                            // Then move to the state "multi done + default")
                            state = processResultState_t.HAVE_MULTI_DONE_DEFAULT;
                        }
                        break;

                    //----------------------------------------------------------------//
                    // HAVE_DEFAULT
                    case processResultState_t.HAVE_DEFAULT:
                        if (currentState == STATE_DONE)
                        {
                            done_rcf = currentId;
                            // Then move to the state "default+done")
                            state = processResultState_t.HAVE_DONE_DEFAULT;

                        }
                        else if (currentState == STATE_DEFAULT)
                        {
                            // Then move to the state "multi default")
                            state = processResultState_t.HAVE_MULTI_DEFAULT;
                        }
                        break;

                    //----------------------------------------------------------------//
                    // HAVE_MULTI_DEFAULT
                    case processResultState_t.HAVE_MULTI_DEFAULT:
                        if (currentState == STATE_DONE)
                        {
                            done_rcf = currentId;

                            // Then move to the state "done + multi default")
                            state = processResultState_t.HAVE_DONE_MULTI_DEFAULT;
                        }
                        break;

                    //----------------------------------------------------------------//
                    // HAVE_DONE_DEFAULT
                    case processResultState_t.HAVE_DONE_DEFAULT:
                        if (currentState == STATE_DONE)
                        {
                            // Then move to the state "multi done + default")
                            state = processResultState_t.HAVE_MULTI_DONE_DEFAULT;
                        }
                        else if (currentState == STATE_DEFAULT)
                        {
                            // Then move to the state "done + multi default")
                            state = processResultState_t.HAVE_DONE_MULTI_DEFAULT;
                        }
                        break;

                    //----------------------------------------------------------------//
                    // HAVE_MULTI_DONE_DEFAULT
                    case processResultState_t.HAVE_MULTI_DONE_DEFAULT:
                        if (currentState == STATE_DEFAULT)
                        {
                            // Then move to the state "multi done + multi default")
                            state = processResultState_t.HAVE_MULTI_DONE_MULTI_DEFAULT;
                        }
                        break;

                    //----------------------------------------------------------------//
                    // HAVE_DONE_MULTI_DEFAULT
                    case processResultState_t.HAVE_DONE_MULTI_DEFAULT:
                        if (currentState == STATE_DONE)
                        {
                            // Then move to the state "multi done + multi default")
                            state = processResultState_t.HAVE_MULTI_DONE_MULTI_DEFAULT;
                        }
                        break;

                    //----------------------------------------------------------------//
                    // HAVE_MULTI_DONE_MULTI_DEFAULT
                    default:
                        // We can't see this so do nothing here
                        break;
                }

            }

            // A single done wins even alongside defaults, with err 0. Repeated done alone keeps
            // the first done with err 2. Repeated done together with a default, or repeated
            // default, falls back to the first default with err 1. Example: states 4, 2, 2 with
            // ids 7, 9, 11 end in HAVE_MULTI_DONE_DEFAULT, giving resultRCF 7, err 1, return 0.
            switch (state)
            {
                case processResultState_t.HAVE_DONE:
                    resultRCF = done_rcf;
                    err = (int)IrRecognizerError.NoError;

                    retVal = (int)IrRecognizerError.NoError;
                    break;
                case processResultState_t.HAVE_MULTI_DONE:
                    resultRCF = done_rcf;
                    err = (int)IrRecognizerError.ErrorConnectingToServer;

                    retVal = (int)IrRecognizerError.NoError;
                    break;
                case processResultState_t.HAVE_DEFAULT:
                    resultRCF = default_rcf;
                    err = (int)IrRecognizerError.NoError;

                    retVal = (int)IrRecognizerError.NoError;
                    break;
                case processResultState_t.HAVE_MULTI_DEFAULT:
                    resultRCF = default_rcf;
                    err = (int)IrRecognizerError.BadRequest;

                    retVal = (int)IrRecognizerError.NoError;
                    break;
                case processResultState_t.HAVE_DONE_DEFAULT:
                    resultRCF = done_rcf;
                    err = (int)IrRecognizerError.NoError;

                    retVal = (int)IrRecognizerError.NoError;
                    break;
                case processResultState_t.HAVE_MULTI_DONE_DEFAULT:
                    resultRCF = default_rcf;
                    err = (int)IrRecognizerError.BadRequest;

                    retVal = (int)IrRecognizerError.NoError;
                    break;
                case processResultState_t.HAVE_DONE_MULTI_DEFAULT:
                    resultRCF = done_rcf;
                    err = (int)IrRecognizerError.NoError;

                    retVal = (int)IrRecognizerError.NoError;
                    break;
                case processResultState_t.HAVE_MULTI_DONE_MULTI_DEFAULT:
                    resultRCF = default_rcf;
                    err = (int)IrRecognizerError.BadRequest;

                    retVal = (int)IrRecognizerError.NoError;
                    break;
            }

            return retVal;
        }

    }
}
