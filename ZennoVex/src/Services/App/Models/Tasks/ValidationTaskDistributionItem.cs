/*
 * One location's entry in a validation task's distribution, with its completion, validation and
 * not-applicable flags and a combined location-department label.
 */
namespace ZennoVex.Services.App.Models.Tasks
{
    public class ValidationTaskDistributionItem
    {
        public long? DistrTaskId { get; set; }
        public long? LocationId { get; set; }
        public string LocationName { get; set; }
        public string LocationShortName { get; set; }

        public bool? IsCompleted { get; set; }
        public bool? IsValidated { get; set; }
        public bool? IsNa { get; set; }

        public string DepartmentId { get; set; }
        public string DepartmentName { get; set; }

        /// <summary>
        /// Example: LocationName "North" and DepartmentName "Bakery" give "North - Bakery". A null
        /// or empty DepartmentName gives LocationName alone, which may itself be null.
        /// </summary>
        public string LocationDepartmentText
        {
            get
            {
                if (!string.IsNullOrEmpty(DepartmentName))
                {
                    return LocationName + " - " + DepartmentName;
                }

                return LocationName;
            }
        }
    }
}
