/*
 * Fetches manufacturer and template lists from a remote template service and parses the JSON
 * bodies with Newtonsoft.Json. The constructor turns the two protocol enums into query codes once.
 * GetTemplatesList filters by those codes, while GetManufacturersList ignores them. Each fetch
 * returns a list, or null with the reason in the out ServerError. NO_ERROR means success, and
 * ERROR_JSON means deserializing threw. ERROR_REQUEST means the request failed, returned an empty
 * body, or threw elsewhere. Exceptions are written to SessionLog.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace QuameTix
{
    class TemplateServer
    {
        #region Private constants

        /// <summary>
        /// The www url
        /// </summary>
        private const string SERVER_URL = "https://api.templates.example/v1";        
        #endregion

        private string _internalCode;
        private string _externalCode;

        /// <summary>
        /// Protocol codes are fixed here, so one instance serves a single protocol pair; an
        /// unmapped enum value yields an empty code.
        /// </summary>
        public TemplateServer(Internal_Protocol intProtocol, External_Protocol extProtocol )
        {
            _internalCode=GetProtocolCode(intProtocol);
            _externalCode = GetProtocolCode(extProtocol);
        }

        public List<ManufacturerApiListModel> GetManufacturersList( out ServerError error)
        {
            error = ServerError.NO_ERROR;          
            ManufacturerApiResult result;           
            string myresponse;

            string _manufacturersUrl = SERVER_URL + String.Format("/manufacturers" );           

            try
            {
                // A failed call and an empty body both count as a request error, and that branch
                // writes nothing to the log.
                if (IntesisAPI.GetApiResponse(_manufacturersUrl, out myresponse, false) && !String.IsNullOrEmpty(myresponse))
                {
                    try
                    {
                        result = new ManufacturerApiResult();
                        // Only exceptions thrown while deserializing set ERROR_JSON; they are
                        // logged and the method returns null at once.
                        result= JsonConvert.DeserializeObject<ManufacturerApiResult>(myresponse);
                    }
                    catch (Exception ex)
                    {
                        error = ServerError.ERROR_JSON;
                        SessionLog.WriteError("Error desarializing object SoftwareResult", ex);
                        return null;
                    }
                    // Converts the parsed result into the list returned to callers; anything
                    // thrown here falls to the outer catch and reports ERROR_REQUEST.
                    return result.GetTemplatesList();
                }
                else
                {
                    error = ServerError.ERROR_REQUEST;
                }
            }
            catch (Exception ee)
            {
                SessionLog.WriteError("Error in GetManufacturersList() ", ee);
                error = ServerError.ERROR_REQUEST;
            }

            return null;
        }

        public List<TemplateApiListModel> GetTemplatesList(out ServerError error)
        {
            error = ServerError.NO_ERROR;
            TemplateApiResult result;
            string myresponse;

            // Example: BACNET with MBUS gives
            // /templates?filters[internalProtocol]=bacnet&filters[externalProtocol]=m-bus;
            // unmapped protocols leave the filter value empty.
            string _templatesUrl = SERVER_URL + String.Format("/templates?filters[internalProtocol]={0}&filters[externalProtocol]={1}",
                                    _internalCode, _externalCode);

            try
            {
                if (IntesisAPI.GetApiResponse(_templatesUrl, out myresponse, false) && !String.IsNullOrEmpty(myresponse))
                {
                    try
                    {
                        result = new TemplateApiResult();                        
                        result = JsonConvert.DeserializeObject<TemplateApiResult>(myresponse);
                    }
                    catch (Exception ex)
                    {
                        error = ServerError.ERROR_JSON;
                        SessionLog.WriteError("Error desarializing object SoftwareResult", ex);
                        return null;
                    }
                    return result.GetTemplatesList();
                }
                else
                {
                    error = ServerError.ERROR_REQUEST;
                }
            }
            catch (Exception ee)
            {
                SessionLog.WriteError("Error in GetTemplatesList() ", ee);                
                error = ServerError.ERROR_REQUEST;
            }

            return null;
        }

        /// <summary>
        /// Maps internal protocols to the server's code strings; MBS is sent as modbus.
        /// </summary>
        private string GetProtocolCode(Internal_Protocol intProtocol)
        {
            switch (intProtocol)
            {
                case Internal_Protocol.BACNET:
                    return "bacnet";
                case Internal_Protocol.KNX:
                    return "knx";
                case Internal_Protocol.MBS:
                    return "modbus";
                default:
                    return "";
            }
        }

        /// <summary>
        /// Maps external protocols; only MBM and MBUS have codes, and any other value gives an
        /// empty string.
        /// </summary>
        private string GetProtocolCode(External_Protocol extProtocol)
        {
            switch (extProtocol)
            {                
                case External_Protocol.MBM:
                    return "modbus-mbm";
                case External_Protocol.MBUS:
                    return "m-bus";
                default:
                    return "";
            }
        }
    }
}
