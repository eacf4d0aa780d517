/*
 * A WebClient that applies the Timeout set on the instance to each request it creates.
 */
using System;
using System.Net;

namespace QuameTix
{
    public class IntesisWebClient : WebClient
    {
        public int Timeout { get; set; }

        protected override WebRequest GetWebRequest(Uri address)
        {
            WebRequest request = base.GetWebRequest(address);
            request.Timeout = Timeout;

            return request;
        }

        /// <summary>
        /// Returns the base WebClient type, not this subclass.
        /// </summary>
        public Type Type()
        {
            return typeof(System.Net.WebClient);
        }

    }
}
