/*
 * Generates an XBL file from the command line. The constructor validates the arguments with
 * CmdUtils.ValidateArguments and keeps the outcome. GenerateXBL then either turns a failed
 * validation into an XblResult and message, or loads the project, builds the XBL bytes, optionally
 * rewrites the compatibility ID, writes the bytes to OutputFile and returns a summary. Loading
 * attaches empty event handlers, recreates signals when the header version requires it, runs row
 * post actions, refuses projects whose password fails the integrity check, and applies
 * restrictions. Project read errors are mapped to XblResult values with resource messages.
 */
using QuameTix.JalvirixUtils;
using QuameTix.Projects;
using System;
using System.IO;

namespace QuameTix
{
    public class XblGenerator
    {
        #region Properties

        public string InputFile { get; set; }
        public string OutputFile { get; set; }
        /// <summary>
        /// 0 when only four arguments were given; in that case the ID in the generated bytes is
        /// left as generated.
        /// </summary>
        public int CompabilityId { get; set; }
        /// <summary>
        /// Set once by the constructor; InputFile, OutputFile and CompabilityId are filled only
        /// when it is OK.
        /// </summary>
        public CmdValidation Validation { get; set; }

        #endregion Properties


        #region Constructors

        public XblGenerator(object[] args)
        {
            Validation = InitializeProperties(args);
        }

        #endregion Constructors


        #region Methods

        /// <summary>
        /// Returns true only on the OK path after the file is written, with a summary as the
        /// message. A Validation value not listed in the switch falls through to true with result
        /// OK and an empty message, and nothing is written.
        /// </summary>
        internal bool GenerateXBL(out string resultMessage, out XblResult result)
        {
            resultMessage = "";
            result = XblResult.OK;

            switch (Validation)
            {
                case CmdValidation.NUM_ARGUMENTS:
                    {
                        result = XblResult.NUM_ARGUMENTS;
                        resultMessage = "The number of arguments is incorrect";
                        return false;
                    }
                case CmdValidation.INVALID_ARGUMENTS:
                    {
                        result = XblResult.INVALID_ARGUMENTS;
                        resultMessage = "The syntax of arguments is incorrect";
                        return false;
                    }
                case CmdValidation.FILE_NOT_EXISTS:
                    {
                        result = XblResult.FILE_NOT_EXISTS;
                        resultMessage = "The path of -i argument not exists";
                        return false;
                    }
                case CmdValidation.COMPID_INVALID:
                    {
                        result = XblResult.COMPID_INVALID;
                        resultMessage = "The number of -compID is invalid";
                        return false;
                    }
                case CmdValidation.OK:
                    {
                        // Initialize Project
                        IntesisProject project = InitializeProject(out resultMessage, out result);
                        if (project == null)
                        {
                            return false;
                        }

                        // Initialize XBLFile
                        byte[] finalFile = InitializeXBLFile(project, out resultMessage, out result);
                        // InitializeXBLFile has already set the result and message for this case.
                        if (finalFile == null || finalFile.Length == 0)
                        {
                            return false;
                        }

                        // Save result XBLFile
                        File.WriteAllBytes(OutputFile, finalFile);

                        resultMessage = GetResultOK(project, finalFile);
                        break;
                    }
            }

            return true;
        }

        /// <summary>
        /// Example: a project named "Demo" with compatibility ID 3 lists the name, both protocols,
        /// the AppId name for 3 and the byte count, each after a label and tabs.
        /// </summary>
        public string GetResultOK(IntesisProject project, byte[] xblFile)
        {
            string result = "Project Name:\t\t" + project.ProjectName;
            result += "\nInternal Protocol:\t" + project._internalProtocol.ToString();
            result += "\nExternal Protocol:\t" + project._externalProtocol.ToString();

            // The ID line is left out when no ID was given.
            if (CompabilityId != 0)
            {
                result += "\nCompability ID:\t\t" + ((AppId)CompabilityId).ToString();
            }

            result += "\n\nTotal Bytes:\t\t" + xblFile.Length.ToString();
            return result;
        }

        private IntesisProject InitializeProject(out string messageError, out XblResult result)
        {
            messageError = "";
            result = XblResult.OK;

            ProjectError readProjectError;
            ProjectParser projectParser = new ProjectParser();

            // The flag is true when the project loaded; readProjectError describes a failure.
            bool bytes = projectParser.InitializeProject(InputFile, out readProjectError, false, PlatformGw.NONE);

            if (bytes)
            {
                // The four handlers below are empty, so these project events have no effect during
                // this run.
                projectParser.Project.UpdateSignalsGridView += UpdateSignalsGridView;
                projectParser.Project.UpdateColumnNameGridView += UpdateColumnNameGridView;
                projectParser.Project.UpdateThisSignalGridView += UpdateThisSignalGridView;
                projectParser.Project.UpdateNeedSave += UpdateNeedSave;

                if (projectParser.Project.NeedRecreateSignals(projectParser.Project.HeaderVersion))
                {
                    projectParser.Project.RecreateSignals(projectParser.Project.HeaderVersion);
                }

                // The out value is discarded and null is passed as the second argument.
                projectParser.Project.RowModificationPostActions(out _, null);

                // If the project password integrity is wrong, no XBL file is generated.
                if (projectParser.Project.PasswordNeeded && !TypeUtils.CheckPasswordIntegrity(projectParser.Project.ConfigPwd))
                {
                    // Returns before ApplyRestrictions and before the read-error mapping below, so
                    // PASSWORD is the only result reported.
                    result = XblResult.PASSWORD;
                    messageError = Properties.Resources.message_projectPwdNOK;
                    return null;
                }

                projectParser.Project.ApplyRestrictions(null, null, null);
            }

            // Runs whether or not loading succeeded. An error value not listed leaves the result
            // OK and the message empty, even when null is returned.
            switch (readProjectError)
            {
                case ProjectError.INVALID_PROJECT:
                    {
                        result = XblResult.INVALID_PROJECT;
                        messageError = Properties.Resources.message_errorInvalidProject;
                        break;
                    }
                case ProjectError.NOT_RELEASE:
                    {
                        result = XblResult.NOT_RELEASED;
                        messageError = Properties.Resources.message_projectNotInRelease;
                        break;
                    }
                case ProjectError.OEM_REJECT:
                    {
                        result = XblResult.OEM_REJECTED;
                        messageError = Properties.Resources.message_OEM_reject;
                        break;
                    }
                case ProjectError.VERSION:
                    {
                        result = XblResult.VERSION;
                        messageError = Properties.Resources.message_projectVersionInvalid;
                        break;
                    }
            }

            // A failed load gives null here.
            return bytes ? projectParser.Project : null;
        }

        private void UpdateNeedSave(object sender, EventArgs e)
        {
            // Nothing to do
        }

        private void UpdateThisSignalGridView(object sender, EventArgs e)
        {
            // Nothing to do
        }

        private void UpdateColumnNameGridView(object sender, EventArgs e)
        {
            // Nothing to do
        }

        private void UpdateSignalsGridView(object sender, EventArgs e)
        {
            // Nothing to do
        }

        /// <summary>
        /// Reads positions 1, 3 and 5 of arguments that ValidateArguments has already checked, so
        /// int.Parse receives a string that TryParse accepted. With a failed validation the
        /// properties stay unset.
        /// </summary>
        private CmdValidation InitializeProperties(object[] args)
        {
            CmdValidation validation = CmdUtils.ValidateArguments(args);

            if (validation == CmdValidation.OK)
            {
                InputFile = args[1].ToString();
                OutputFile = args[3].ToString();
                CompabilityId = args.Length == 4 ? 0 : int.Parse(args[5].ToString());
            }

            return validation;
        }

        private byte[] InitializeXBLFile(IntesisProject project, out string resultMessage, out XblResult result)
        {
            result = XblResult.OK;

            // Generate XBLFile
            byte[] searchFile = JalvirixXBL.GenerateXBLFile(project, null);
            // A null or empty result is passed back unchanged with GENERATION_XBL_FAILED, and
            // GenerateXBL stops on it.
            if (searchFile == null || searchFile.Length == 0)
            {
                result = XblResult.GENERATION_XBL_FAILED;
                resultMessage = Properties.Resources.message_unableGenerateXBL;
                return searchFile;
            }

            // Initialize final XBLFile
            byte[] finalFile;

            // Example: with ID 3 the bytes are parsed into elements, each child of the first
            // element with tag 0x06 gets the content {3}, and the list is serialized again.
            if (CompabilityId != 0)
            {
                // Parse search file
                System.Collections.Generic.List<XblElement> searchFileList = XBLParser.ExtractXBLInformation(searchFile);

                // Replace byte with new comp ID
                foreach (XblElement element in ((XblNode)searchFileList[0]).Items)
                {
                    // The first parsed element must be an XblNode, or the cast throws.
                    // Convert.ToByte throws OverflowException for an ID above 255.
                    if (element.tagId == 0x06)
                    {
                        element.rawContent = new byte[1] { System.Convert.ToByte(CompabilityId) };
                    }
                }

                // Generate xbl with new setup
                if (!XBLParser.generate(searchFileList, out finalFile, out resultMessage))
                {
                    // The parser's own message is replaced by the resource text.
                    result = XblResult.GENERATION_XBL_FAILED;
                    resultMessage = Properties.Resources.message_unableGenerateXBL;
                    return null;
                }
            }
            else
            {
                resultMessage = "";
                // Without an ID the generated bytes are returned untouched.
                return searchFile;
            }

            resultMessage = "";
            return finalFile;
        }

        #endregion Methods
    }
}
