/*
 * Holds one inspection: its timing, status and server-side completion, a tree of categories,
 * subcategories and products, plus directly inspected categories and added products.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace ZennoVex.Services.Api.Models.UseBy
{
    public class InspectionDto
    {
        [JsonProperty(PropertyName = "id")]
        public long Id { get; set; }

        [JsonProperty(PropertyName = "dueDateTime")]
        public DateTime? DueDateTime { get; set; }

        [JsonProperty(PropertyName = "inspectionDate")]
        public DateTime? InspectionDate { get; set; }

        [JsonProperty(PropertyName = "remainingTime")]
        public string RemainingTime { get; set; }

        /// <summary>
        /// The key here is lastModificationDateTime, while the request and modification DTOs use
        /// lastModificationDate.
        /// </summary>
        [JsonProperty(PropertyName = "lastModificationDateTime")]
        public string LastModificationDate { get; set; }

        [JsonProperty(PropertyName = "productCategories")]
        public IList<ProductCategoryDto> ProductCategories { get; set; }

        /// <summary>
        /// The C# names differ from their keys: directInspectionCategories and
        /// savedSearchedProducts.
        /// </summary>
        [JsonProperty(PropertyName = "directInspectionCategories")]
        public IList<InspectedCategoryDto> InspectedCategories { get; set; }

        [JsonProperty(PropertyName = "savedSearchedProducts")]
        public IList<ProductDto> AddedProducts { get; set; }

        [JsonProperty(PropertyName = "status")]
        public string Status { get; set; }

        /// <summary>
        /// Read from percentCompleted; it is a plain double, so an absent key gives 0.
        /// </summary>
        [JsonProperty(PropertyName = "percentCompleted")]
        public double ServerPercentComplete { get; set; }
    }
}
