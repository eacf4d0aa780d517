/*
 * Nests three classes. IrResultApiModel holds a result string and a Data object. Data holds Recvd,
 * Code and Message strings and a RecognitionResult list, and each item in that list pairs an
 * integer RcfID with an integer State.
 */
using System.Collections.Generic;

namespace QuameTix.Protocols.IR.API.Models
{
    public class IrResultApiModel
    {
        public string result { get; set; }
        public Data data { get; set; }
    }

    public class Data
    {
        public IList<RecognitionResult> RecognitionResult { get; set; }
        public string Recvd { get; set; }
        public string Code { get; set; }
        public string Message { get; set; }
    }

    public class RecognitionResult
    {
        public int RcfID { get; set; }
        public int State { get; set; }
    }
}
