/*
 * Holds an export file's guid, file name and URL as plain get/set properties with no change
 * notification.
 */
using Newtonsoft.Json;
using System;

namespace ZennoVex.Modules.ExportModule.Models
{
    public class ExportFileInfo
    {
        public string Guid
        {
            get { return _guid; }
            set { _guid = value; }
        }
        public string FileName
        {
            get { return _fileName; }
            set { _fileName = value; }
        }
        public string FileUrl
        {
            get { return _fileUrl; }
            set { _fileUrl = value; }
        }

        /// <summary>
        /// Each value starts as an empty string, so a property that was never set reads as empty
        /// rather than null.
        /// </summary>
        private string _guid = string.Empty;
        private string _fileName = string.Empty;
        private string _fileUrl = string.Empty;
    }
}
