/*
 * Keeps a set of remembered folder paths as static properties. Every path starts at the current
 * user's personal documents folder. SavePaths writes them into a JalvirixConfig under fixed keys
 * in the 'SW' section, and LoadPaths reads them with the same keys and section, so the two key
 * lists must stay in step. Both log any exception through SessionLog and report it by returning
 * false.
 */
using System;

namespace QuameTix
{
    public static class IntesisPaths
    {
        /// <summary>
        /// Environment.SpecialFolder.Personal resolves to the user's Documents folder. Each path
        /// keeps that value until LoadPaths or a caller assigns another.
        /// </summary>
        public static string PathLoadProject { get; set; } = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
        public static string PathSaveProject { get; set; } = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
        public static string PathFwFile { get; set; } = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
        public static string PathExportFile { get; set; } = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
        public static string PathImportFile { get; set; } = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
        public static string PathV4Folder { get; set; } = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
        public static string PathEde { get; set; } = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
        public static string PathLogsZip { get; set; } = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
        public static string PathUsbHost { get; set; } = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
        public static string PathKnxProj { get; set; } = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
        public static string PathKnxEsf { get; set; } = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
        public static string PathSaveXBL { get; set; } = Environment.GetFolderPath(Environment.SpecialFolder.Personal);

        public static bool SavePaths(JalvirixConfig mConfig)
        {
            try
            {
                // Keys differ from the property names (PathLoadProj, PathLoadFW, PathExport and so
                // on) and must match those read in LoadPaths. Calls run in order, so an exception
                // leaves the earlier keys already passed to SaveConfigParam.
                mConfig.SaveConfigParam($"PathLoadProj", PathLoadProject,"SW");
                mConfig.SaveConfigParam($"PathSaveProj", PathSaveProject,"SW");
                mConfig.SaveConfigParam($"PathLoadFW", PathFwFile, "SW");
                mConfig.SaveConfigParam($"PathExport", PathExportFile,"SW");
                mConfig.SaveConfigParam($"PathImport", PathImportFile,"SW");
                mConfig.SaveConfigParam($"PathV4Folder", PathV4Folder,"SW");
                mConfig.SaveConfigParam($"PathEDE", PathEde, "SW");
                mConfig.SaveConfigParam($"PathLogsZip", PathLogsZip, "SW");
                mConfig.SaveConfigParam($"PathKNXProj", PathKnxProj, "SW");
                mConfig.SaveConfigParam($"PathKNXEsf", PathKnxEsf, "SW");
                mConfig.SaveConfigParam($"PathSaveXBL", PathSaveXBL, "SW");
                return true;
            }
            catch (Exception e)
            {
                SessionLog.WriteError(e);
                return false;
            }
        }

        public static bool LoadPaths(JalvirixConfig mConfig)
        {
            try
            {
                // Each current value is passed along with its key. Properties are assigned one by
                // one, so if a read throws, the paths before it hold loaded values and the rest
                // keep their previous ones.
                PathLoadProject  = mConfig.GetConfigParam("PathLoadProj", PathLoadProject, "SW");
                PathSaveProject = mConfig.GetConfigParam("PathSaveProj", PathSaveProject, "SW");
                PathFwFile = mConfig.GetConfigParam("PathLoadFW", PathFwFile, "SW");
                PathExportFile = mConfig.GetConfigParam("PathExport", PathExportFile, "SW");
                PathImportFile = mConfig.GetConfigParam("PathImport", PathImportFile, "SW");
                PathV4Folder = mConfig.GetConfigParam("PathV4Folder", PathV4Folder, "SW");
                PathEde = mConfig.GetConfigParam("PathEDE", PathEde, "SW");
                PathLogsZip = mConfig.GetConfigParam("PathLogsZip", PathLogsZip, "SW");
                PathKnxProj = mConfig.GetConfigParam("PathKNXProj", PathKnxProj, "SW");
                PathKnxEsf = mConfig.GetConfigParam("PathKNXEsf", PathKnxEsf, "SW");
                PathSaveXBL = mConfig.GetConfigParam("PathSaveXBL", PathSaveXBL, "SW");
                return true;
            }
            catch (Exception e)
            {
                SessionLog.WriteError(e);
                return false;
            }
        }
    }
}
