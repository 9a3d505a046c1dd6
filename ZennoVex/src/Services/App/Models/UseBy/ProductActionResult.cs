/*
 * The result of a product action, split into the inspection-level change and the product's updated
 * information.
 */
using System.Collections.Generic;

namespace ZennoVex.Services.App.Models.UseBy
{
    public class ProductActionResult
    {
        public InspectionModification InspectionModification { get; set; }
        public ProductInformation ProductInformation { get; set; }        
    }

    public class InspectionModification
    {
        public string LastModificationDate { get; set; }
        /// <summary>
        /// Outcome flags and the completion percentage for the inspection, with an error message
        /// and code carried alongside.
        /// </summary>
        public bool IsModified { get; set; }
        public bool IsSuccess { get; set; }
        public double PercentCompleted { get; set; }

        public string ErrorMessage { get; set; }
        public Api.Models.UseBy.UseByErrorCode UseByErrorCode { get; set; }
    }

    public class ProductInformation
    {
        /// <summary>
        /// Holds enum values directly, unlike Product, which pairs them with string forms.
        /// </summary>
        public ProductAction PrimaryAction { get; set; }

        public IList<ProductAction> SecondaryActions { get; set; }
        public string InspectedById { get; set; }
        public string InspectedByName { get; set; }

        public ProductState State { get; set; }
    }
}
