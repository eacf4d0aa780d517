using System.Collections.Generic;

namespace QuameTix
{
    /// <summary>
    /// A manufacturer of the templates server (TemplateServer.GetManufacturersList); slug is the
    /// key its templates name it by.
    /// </summary>
    public class ManufacturerApiListModel
    {
        public string name { get; set; }

        public string slug { get; set; }
    }

    /// <summary>
    /// The device model a template is for; version is "major.minor".
    /// </summary>
    public class ModelApiModel
    {
        public string name { get; set; }

        public string version { get; set; }

        /// <summary>
        /// Name and version, the text the template explorer filters the models by.
        /// </summary>
        public string FullName
        {
            get { return (name ?? "") + " " + (version ?? ""); }
        }
    }

    /// <summary>
    /// A template of the templates server (TemplateServer.GetTemplatesList): the manufacturer and
    /// model it is for, its own "major.minor" version and the address of its file.
    /// </summary>
    public class TemplateApiListModel
    {
        public ManufacturerApiListModel manufacturer { get; set; }

        public ModelApiModel model { get; set; }

        public string version { get; set; }

        public string file { get; set; }
    }

    public class ManufacturerApiResult
    {
        public IList<ManufacturerApiListModel> Items { get; set; }

        /// <summary>
        /// Throws when Items is null, for example when the response had no items.
        /// </summary>
        internal List<ManufacturerApiListModel> GetTemplatesList()
        {
            return new List<ManufacturerApiListModel>(Items);
        }
    }

    public class TemplateApiResult
    {
        public IList<TemplateApiListModel> Items { get; set; }

        /// <summary>
        /// Throws when Items is null, for example when the response had no items.
        /// </summary>
        internal List<TemplateApiListModel> GetTemplatesList()
        {
            return new List<TemplateApiListModel>(Items);
        }
    }

    public class ManufacturerResult
    {
        public string name { get; set; }

        public string slug { get; set; }
    }

    public class TemplateResult
    {
        public ManufacturerResult manufacturer { get; set; }

        public ModelApiModel model { get; set; }

        public string version { get; set; }

        public string file { get; set; }
    }
}
