/*
 * A store visit type identified by Guid, with its display Name.
 */
using System;
namespace ZennoVex.Services.App.Models.StoreVisits
{
    public class StoreVisitType
    {
        public string Guid { get; set; }
        public string Name { get; set; }
    }
}
