/*
 * One section of a store visit form, with its fields and progress figures. The counts and the
 * percent are stored as given and are not computed from Fields here.
 */
using System.Collections.Generic;
using ZennoVex.Services.App.Models.CustomForms;

namespace ZennoVex.Services.App.Models.StoreVisits
{
    public class StoreVisitsCustomFormSection
    {
        public long? Id { get; set; }

        public string Name { get; set; }
        public int? NumberOfFields { get; set; }
        public double? PercentComplete { get; set; }

        public IList<CustomFormField> Fields { get; set; }

        public int? NumberOfCompletedFields { get; set; }
    }
}
