/*
 * Extends CorporateTaskDto with related records expanded into full objects: users, roles with
 * departments, creator, owner, department, support group, category, creating location and averaged
 * data. CorporateTaskDtoShort reuses the users, roles and internalCommentRoles keys with id-only
 * types. Because of that, an array of plain ids under users fails to read into the UserDto list
 * here.
 */
#nullable enable
using Newtonsoft.Json;
using System.Collections.Generic;
using ZennoVex.Services.Api.Models.Common;

namespace ZennoVex.Services.Api.Models.Tasks
{
    public class CorporateTaskDtoFull : CorporateTaskDto
    {
        [JsonProperty(PropertyName = "averageData")]
        public AveragePreDistributedTaskData? AverageData { get; set; }

        [JsonProperty(PropertyName = "users")]
        public List<UserDto>? Users { get; set; }

        [JsonProperty(PropertyName = "roles")]
        public List<RoleDepartmentDto>? Roles { get; set; }

        [JsonProperty(PropertyName = "creator")]
        public UserDto? Creator { get; set; }

        [JsonProperty(PropertyName = "corporateDepartment")]
        public CorporateDepartmentDto? CorporateDepartment { get; set; }

        [JsonProperty(PropertyName = "owner")]
        public UserDto? Owner { get; set; }

        [JsonProperty(PropertyName = "supportGroup")]
        public SupportGroupDto? SupportGroup { get; set; }

        [JsonProperty(PropertyName = "category")]
        public TaskCategoryDto? Category { get; set; }

        [JsonProperty(PropertyName = "internalCommentRoles")]
        public List<long?>? InternalCommentRoles { get; set; }

        [JsonProperty(PropertyName = "createdByLocation")]
        public LocationDto? CreatedByLocation { get; set; }

        /// <summary>
        /// The C# name drops the distributeTo prefix of the JSON key.
        /// </summary>
        [JsonProperty(PropertyName = "distributeToDistributionListName")]
        public string? DistributionListName { get; set; }
    }
}
