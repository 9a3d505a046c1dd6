/*
 * A UseBy inspection holding its categories, products, added products and progress, with a status
 * kept in string and enum form. Setting StatusStr parses it into Status through ConvertToEnum.
 * Setting Status writes the enum name back to StatusStr.
 */
using ZennoVex.Extensions;
using System;
using System.Collections.Generic;

namespace ZennoVex.Services.App.Models.UseBy
{
    public class Inspection : DeferrableEntity
    {
        /// <summary>
        /// Defaults to today's local date at midnight.
        /// </summary>
        public DateTime DueDateTime { get; set; } = DateTime.Today;
        public string RemainingTime { get; set; }
        public string LastModificationDate { get; set; }
        public IList<ProductCategory> ProductCategories { get; set; }
        public IList<InspectedCategory> InspectedCategories { get; set; }  
        public IList<string> AddedProductIds { get; set; }
        public IList<Product> Products { get; set; }
        public IList<Product> AddedProducts { get; set; }

        string _statusStr;
        public string StatusStr
        {
            get => _statusStr;
            set
            {
                _statusStr = value;
                _status = value.ConvertToEnum<InspectionStatus>();
            }
        }

        InspectionStatus _status;
        public InspectionStatus Status
        {
            get => _status;
            set
            {
                _status = value;
                _statusStr = value.ToString();
            }
        }

        public double ServerPercentComplete { get; set; }        
    }
}
