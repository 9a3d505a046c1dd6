/*
 * An older custom form shape that keeps its layout in the Definition string, with fields,
 * redirect, captcha and scoring flags alongside.
 */
using System;
using System.Collections.Generic;
namespace ZennoVex.Services.App.Models.CustomForms
{
    /// <summary>
    /// The Obsolete attribute makes the compiler warn wherever this type is used.
    /// </summary>
    [Obsolete]
    public class CustomFormLegacy
    {
        public string Guid { get; set; }
        public string Type { get; set; }
        public string Name { get; set; }
        public string Definition { get; set; }
        public string Description { get; set; }
        public string ConfirmationMessage { get; set; }
        public bool? IsUrlRedirect { get; set; }
        public bool? IsRestricedtByIP { get; set; }
        public string UrlRedirect { get; set; }
        public bool? IsCaptcha { get; set; }
        public bool? IsShowScoring { get; set; }
        public IList<CustomFormField> Fields { get; set; }
    }
}
