/*
 * Holds one custom-form field's identity, answer and type, and decides when two fields count as
 * equal. FieldTypeString and FieldType read and write the same stored string, so a value set
 * through either property shows through the other. Reading FieldType converts that string with
 * ConvertToEnum on every access.
 */
using System;
using System.Collections.Generic;
using ZennoVex.Extensions;

namespace ZennoVex.Services.App.Models.CustomForms
{
    public class BaseCustomFormField : Entity
    {
        private string _fieldTypeString;
        public override bool Equals(object obj)
        {
            return obj is BaseCustomFormField field &&
                   field.FormFieldId == FormFieldId &&
                   field.Guid == Guid;
        }

        /// <summary>
        /// Hashes FormFieldId and Guid joined into one string, so "12" and "ab" hash as "12ab".
        /// Equal fields therefore always hash alike. Changing either value while the field is a key
        /// in a hash set or dictionary means it is no longer found there.
        /// </summary>
        public override int GetHashCode()
        {
            return (FormFieldId + Guid).GetHashCode();
        }

        public string Guid { get; set; }
        public string Name { get; set; }
        public string Value { get; set; }
        public IList<string> SelectedIds { get; set; }
        public string Description { get; set; }
        public string FieldTypeString { get 
            {
                return _fieldTypeString;
            }
            set 
            {
                _fieldTypeString = value;
            }
        }
        public FieldType FieldType 
        { 
            get 
            {
               return _fieldTypeString.ConvertToEnum<FieldType>();
            }
            set 
            {
                _fieldTypeString = value.ToString();
            }
        }
        public string ValueText { get; set; }
        public bool? IsSubmitted { get; set; }
        public DateTime? UpdatedAt { get; set; } = DateTime.UtcNow;
        public string FormFieldId { get; set; }
    }
}
