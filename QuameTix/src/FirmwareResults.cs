/*
 * Plain property classes with no logic or validation: ServerFwResult and ServerSwResult each wrap
 * one result object, FirmwareResult holds its fields as strings, FirmwareRequest pairs an id with
 * an app name, and the list results hold collections.
 */
using System;
using System.Collections.Generic;

namespace QuameTix
{
    public class ServerFwResult
    {
        public FirmwareResult Firmware { get; set; }
    }

    public class ServerSwResult
    {
        public SoftwareResult Software { get; set; }
    }

    public class FirmwareResult
    {
        public string Compatibility_id { get; set; }
        public string App_name { get; set; }
        public string Version { get; set; }
        public string File_name { get; set; }
        public string File_path { get; set; }
        public string Last_updated { get; set; }
        public string Changelog { get; set; }
    }

    public class FirmwareRequest
    {
        /// <summary>
        /// This is an int, whereas FirmwareResult.Compatibility_id is a string, so a value moving
        /// between request and result must be converted.
        /// </summary>
        public int compatibility_id { get; set; }
        public string app_name { get; set; }
    }

    public class ManufacturerListResult
    {
        public List<ManufacturerResult> manufacturers { get; set; }
    }

    public class TemplatesListResult
    {
        public List<TemplateResult> templates { get; set; }
    }
}
