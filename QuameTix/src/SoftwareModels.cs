/*
 * Plain data classes describe the JSON payloads of a rating submission, an OAuth token reply, and
 * software and firmware records with their family, compatibility, application, hardware and file
 * lists. FwApiResult wraps a list of FwApiListModel entries and turns each into a Firmware.
 * Firmware then derives local storage paths from its first compatibility id and its application
 * id, and builds a read-only grid row showing the application name and version.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using Newtonsoft.Json;

namespace QuameTix
{
    public class RatingModel
    {

        public string softwareId { get; set; }

        public int rating { get; set; }

        public string comment { get; set; }

        public bool showAgain { get; set; }

        public string softwareUserId { get; set; }

        public string computerSo { get; set; }

        public string computerRam { get; set; }

        public string computerCpu { get; set; }

        public string computerLang { get; set; }

        public string computerScreen { get; set; }
    }

    public class TokenResult
    {
        public string token_type { get; set; }

        public string access_token { get; set; }

        public int expires_in { get; set; }
    }

    public class LinkApiModel
    {
        public string Slug { get; set; }

        public string Url { get; set; }

        public string Name { get; set; }
    }

    public class ApplicationApiModel
    {
        public int CustomId { get; set; }

        public string Name { get; set; }

        public List<FileApiModel> Files { get; set; }

        public List<LinkApiModel> Links { get; set; }
    }

    public class CompatibilityApiModel
    {
        public int CustomId { get; set; }

        public string Name { get; set; }
    }

    public class FamilyApiModel
    {
        public string Slug { get; set; }

        public string Name { get; set; }
    }

    public class FileApiModel
    {
        public string Slug { get; set; }

        public string Url { get; set; }
    }

    public class FwApiModel
    {
        public string Id { get; set; }

        public string Version { get; set; }

        public string Description { get; set; }

        public FamilyApiModel Family { get; set; }

        public IList<CompatibilityApiModel> Compatibilities { get; set; }

        public ApplicationApiModel Application { get; set; }

        public IList<HardwareApiModel> Hardware { get; set; }

        public IList<FileApiModel> Files { get; set; }

        public string Created { get; set; }

        public string Updated { get; set; }
    }

    public class FwApiListModel
    {
        public string Id { get; set; }

        public string Version { get; set; }

        public string Description { get; set; }

        public IList<FileApiModel> Files { get; set; }

        public FamilyApiModel Family { get; set; }

        public IList<CompatibilityApiModel> Compatibilities { get; set; }

        public ApplicationApiModel Application { get; set; }

        public IList<HardwareApiModel> Hardware { get; set; }

        public string Created { get; set; }

        public string Updated { get; set; }

        /// <summary>
        /// Copies the list entry into a Firmware; NeedUpdate and Initialized start false and the
        /// dates are not carried over.
        /// </summary>
        internal Firmware GetFirmwareModel()
        {
            // The lists and the Application object are assigned by reference, so the Firmware and
            // the list entry share them.
            return new Firmware()
            {
                Id = this.Id,
                Version = this.Version,
                Description = this.Description,
                Files = this.Files,
                Application = this.Application,
                Compatibilities = this.Compatibilities,
                Family = this.Family,
                Hardware = this.Hardware
            };
        }
    }

    public class FwApiResult
    {
        public IList<FwApiListModel> Items { get; set; }

        /// <summary>
        /// Throws when Items is null, for example when the response had no items.
        /// </summary>
        internal List<Firmware> GetFirmwaresList()
        {
            List<Firmware> firmwaresList = new List<Firmware>();
            // Entries are converted one by one in their listed order, so the result keeps the
            // server's order.
            foreach(FwApiListModel fw in Items)
            {
                firmwaresList.Add(fw.GetFirmwareModel());
            }
            return firmwaresList;
        }
    }

    public class HardwareApiModel
    {
        public int CustomId { get; set; }

        public string Name { get; set; }
    }

    public class Firmware
    {
        public string Id { get; set; }

        public string Version { get; set; }

        public string Description { get; set; }

        public FamilyApiModel Family { get; set; }

        public IList<CompatibilityApiModel> Compatibilities { get; set; }

        public ApplicationApiModel Application { get; set; }

        public IList<HardwareApiModel> Hardware { get; set; }

        public IList<FileApiModel> Files { get; set; }

        public bool NeedUpdate { get; set; }

        public bool Initialized { get; set; }

        /// <summary>
        /// Uses the application name as file name when none is given, e.g.
        /// folder\Comp_3\App_12\Name.bin.
        /// </summary>
        internal string GetLocalFileName(string folder, string extension, string fileName = null, bool isImage = false)
        {
            // A dot is inserted before the extension, so pass it without one: "bin" gives
            // Name.bin, while ".bin" would give Name..bin.
            if(string.IsNullOrEmpty(fileName))
                return Path.Combine(GetLocalFwDirectory(folder, isImage), Application.Name + "." + extension);
            else
                return Path.Combine(GetLocalFwDirectory(folder, isImage), fileName + "." + extension);
        }

        internal DataGridViewRow GetRow()
        {
            DataGridViewRow row = new DataGridViewRow();
            // Application must be non-null. The row holds two cells, name first and then version,
            // and each is marked read-only after it is added.
            DataGridViewTextBoxCell name = new DataGridViewTextBoxCell() { Value = Application.Name };
            row.Cells.Add(name);
            name.ReadOnly = true;

            DataGridViewTextBoxCell version = new DataGridViewTextBoxCell() { Value = Version };
            row.Cells.Add(version);
            version.ReadOnly = true;

            return row;
        }

        internal string GetLocalJsonFile(string folder)
        {
            // isImage is left at false, so the JSON always sits in the Comp_/App_ folder, never in
            // the image folder.
            return Path.Combine(GetLocalFwDirectory(folder), "firmware.json");
        }

        /// <summary>
        /// Images are stored per application only; other files per first compatibility and then
        /// application, so Compatibilities must hold at least one entry.
        /// </summary>
        internal string GetLocalFwDirectory(string folder, bool isImage = false)
        {
            // Worked example: folder C:\fw, compatibility 3 and application 12 give
            // C:\fw\Comp_3\App_12, or C:\fw\App_12 when isImage is true.
            if (isImage)
                return Path.Combine(folder, $"App_{Application.CustomId.ToString()}");
            else
                return Path.Combine(Path.Combine(folder, $"Comp_{Compatibilities[0].CustomId.ToString()}"), $"App_{Application.CustomId.ToString()}");
        }
    }
}
