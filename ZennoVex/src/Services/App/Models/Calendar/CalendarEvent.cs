/*
 * Calendar entry data on top of Entity: title, detail, roles and department as strings, plus a
 * list of locations. Its start, end and creation dates are nullable, so an unset date stays null
 * rather than DateTime.MinValue.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace ZennoVex.Services.App.Models.Calendar
{
    public class CalendarEvent : Entity
    {
        public string Title { get; set; }
        public string Detail { get; set; }
        public string Roles { get; set; }
        public IList<Common.Location> Locations { get; set; }
        public string Department { get; set; }
        public DateTime? StartDate { get; set; }
        public DateTime? EndDate { get; set; }
        public DateTime? CreatedDate { get; set; }
        public string UniqueGuid { get; set; }
    }
}
