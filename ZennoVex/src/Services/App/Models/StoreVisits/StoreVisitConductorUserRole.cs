/*
 * A role that can conduct a store visit, with its conductor type kept as both text and enum.
 */
using System;

namespace ZennoVex.Services.App.Models.StoreVisits
{
    public class StoreVisitConductorUserRole
    {
        private string _conductorTypeStr;
        private ConductorTypes _conductorType;

        public string Id { get; set; }

        public string Name { get; set; }

        /// <summary>
        /// Enum.Parse ignores case here and throws when the text names no member. On success the
        /// ConductorType setter replaces the stored text with the member's own spelling, so a
        /// lower-case name reads back in the enum's declared casing.
        /// </summary>
        public string ConductorTypeStr
        {
            get => _conductorTypeStr;
            set
            {
                _conductorTypeStr = value;
                ConductorType = (ConductorTypes) Enum.Parse(typeof(ConductorTypes), _conductorTypeStr, true);
            }
        }

        public ConductorTypes ConductorType
        {
            get => _conductorType;
            set
            {
                _conductorType = value;
                _conductorTypeStr = _conductorType.ToString();
            }
        }
    }
}
