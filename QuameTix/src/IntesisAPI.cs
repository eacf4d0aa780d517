/*
 * Makes HTTP calls through RestSharp: a GET whose body may be AES-decrypted, and a paginated GET
 * that repeats it with growing offsets and merges the JSON pages. It also deserializes JSON into a
 * type chosen at run time and sends an authorized JSON POST. Failures are logged to SessionLog and
 * reported as false, but JSON parse errors in the paginated path are not caught.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using RestSharp;
using System;
using System.IO;
using System.Net;

namespace QuameTix
{
    public static class IntesisAPI
    {
        public const string STRING_LICENSE_64 = "-64";
        /// <summary>
        /// Page size, and also the step added to the offset after each page.
        /// </summary>
        private const int PAGINATION = 100;

        /// <summary>
        /// Sets ServicePointManager's protocol to TLS 1.2 for the whole process, then sends a GET
        /// with a 5000 ms timeout. The HTTP status is not checked; false comes only from an
        /// exception while decrypting.
        /// </summary>
        public static bool GetApiResponse(string url, out string responseMessage, bool encrypted = true)
        {
            responseMessage = null;

            // Set TLS version to TLS12.
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;

            RestClient client = new RestClient(WebAddress.Resolve(url));
            client.Timeout = 5000;
            client.UserAgent = JalvirixOem.GetAssemblyName();
            RestRequest request = new RestRequest(Method.GET);
            IRestResponse response = client.Execute(request);

            if (encrypted)
            {
                try
                {
                    Common_classes.Functionallity.Encrypt.AesEncrypt.DecryptString(response.Content, out responseMessage, out _);
                }
                catch (Exception ex)
                {
                    SessionLog.WriteError("Error Decrypting content from API response. ", ex);
                    return false;
                }
            }
            else
            {
                responseMessage = response.Content;
            }

            return true;
        }

        /// <summary>
        /// Fetches pages at offsets 0, 100, 200, and so on, until one has no non-empty "items"
        /// array; that last page is dropped. With 230 items, pages of 100, 100 and 30 are kept and
        /// the request at offset 300 ends the loop. Merging concatenates the items arrays
        /// (Json.NET's default array handling) and takes other properties from later pages; if the
        /// first page is already empty the result is "{}".
        /// </summary>
        public static bool GetApiResponsePaginated(string url, out string responseMessage, bool encrypted = true)
        {
            var responsesPaginated = new System.Collections.Generic.List<string>();
            bool itemsExistsAndAtLeastOneElement;
            int offset = 0;

            do
            {
                // The parameters start with '&', so url must already carry a query string.
                if (!GetApiResponse(url + string.Format("&pagination[limit]={0}&pagination[offset]={1}",
                               PAGINATION.ToString(), offset), out responseMessage, encrypted))
                {
                    return false;
                }

                // Throws if the page is not a JSON object, and no try surrounds this call.
                JObject jObject = JObject.Parse(responseMessage);

                itemsExistsAndAtLeastOneElement = jObject.TryGetValue("items", out JToken responseObject) &&
                                                  jObject["items"].Type == JTokenType.Array &&
                                                  jObject["items"].HasValues;

                if (itemsExistsAndAtLeastOneElement)
                {
                    responsesPaginated.Add(responseMessage);
                }

                offset = offset + PAGINATION;
            }
            while (itemsExistsAndAtLeastOneElement);


            JObject mergedResponse = new JObject();
            foreach (string response in responsesPaginated)
            {
                mergedResponse.Merge(JObject.Parse(response));
            }

            responseMessage = mergedResponse.ToString();
            return true;
        }

        /// <summary>
        /// Try to parse a responseString in a type. To use this function, this string must be a JSON object
        /// </summary>
        /// <returns></returns>
        public static bool TryParseJsonString(string responseString, Type type, out object obj, out string resultMessage)
        {
            if (string.IsNullOrEmpty(responseString))
            {
                obj = null;
                resultMessage = "Unable to TryParseJsonString an empty string";
                return false;
            }

            // Encodes the string as UTF-8 and reads it back through a StreamReader with a default
            // JsonSerializer; any deserialization exception becomes false with its message.
            MemoryStream ms = new MemoryStream(System.Text.Encoding.UTF8.GetBytes(responseString));
            obj = null;

            try
            {
                using (StreamReader sr = new StreamReader(ms, System.Text.Encoding.UTF8, true))
                {
                    JsonSerializer serializer = new JsonSerializer();
                    obj = serializer.Deserialize(sr, type);
                }
            }
            catch (Exception ex)
            {
                resultMessage = $"Exception while deserializing String:\n{ex.Message}";
                return false;
            }

            resultMessage = "ok";
            return true;
        }

        /// <summary>
        /// Call to a Post
        /// </summary>
        /// <param name="schema"></param>
        /// <param name="access_token"></param>
        /// <param name="url"></param>
        /// <param name="requestBody"></param>
        /// <returns></returns>
        internal static bool PostApiResponseWithToken(string schema, string access_token, string url, RatingModel requestBody)
        {
            // Any exception, including one from serializing the body, is logged and returned as
            // false.
            try
            {
                // Prefix comments that are too short
                if (requestBody.comment != null && requestBody.comment.Length < 5)
                {
                    // Mutates the caller's object: "ok" becomes "Comment: ok", while a null
                    // comment is left as is.
                    requestBody.comment = "Comment: " + requestBody.comment;
                }
                RestClient client = new RestClient(WebAddress.Resolve(url));

                client.Timeout = -1;
                RestRequest request = new RestRequest(Method.POST);
                // The header value is the schema, a space and the token, for example "Bearer abc".
                request.AddParameter("Authorization", string.Format(schema + " " + access_token), ParameterType.HttpHeader);
                request.AddHeader("Content-Type", "application/json");
                string jsonRequest = JsonConvert.SerializeObject(requestBody);
                request.AddParameter("application/json", jsonRequest, ParameterType.RequestBody);
                IRestResponse response = client.Execute(request);

                // Success follows RestSharp's IsSuccessful; the response body is ignored.
                return response.IsSuccessful;

            }
            catch (Exception ex)
            {
                SessionLog.WriteError(@"Error in PostApiResponseWithToken(): ", ex);
                return false;
            }
        }

    }
}
