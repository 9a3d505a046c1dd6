/*
 * A corporate task extended with the role, text and due date used for its validation, plus its
 * distribution scope as text and a department.
 */
using System;
using ZennoVex.Services.App.Models.Common;

namespace ZennoVex.Services.App.Models.Tasks
{
    public class ValidationTask
        : CorporateTask
    {
        public Role Role { get; set; }
        public string ValidationText { get; set; }
        public DateTime? ValidationDueDate { get; set; }

        public string DistributionScopeStr { get; set; }

        public CorporateDepartment Department { get; set; }
    }
}
