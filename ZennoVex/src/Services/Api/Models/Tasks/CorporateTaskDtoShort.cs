/*
 * Extends CorporateTaskDto with related records given only as ids, the shape
 * CorporateTaskWrapperDto carries. Users and internalCommentRoles hold non-nullable long, so a
 * null element in either array throws, unlike the long? list in CorporateTaskDtoFull.
 */
#nullable enable
using Newtonsoft.Json;
using System.Collections.Generic;

namespace ZennoVex.Services.Api.Models.Tasks
{
    public class CorporateTaskDtoShort : CorporateTaskDto
    {
        [JsonProperty(PropertyName = "users")]
        public List<long>? Users { get; set; }

        /// <summary>
        /// Each role entry holds role, level and department ids.
        /// </summary>
        [JsonProperty(PropertyName = "roles")]
        public List<ShortRoleDepartmentDto>? Roles { get; set; }

        [JsonProperty(PropertyName = "creatorId")]
        public long? CreatorId { get; set; }

        [JsonProperty(PropertyName = "corporateDepartmentId")]
        public long? CorporateDepartmentId { get; set; }

        [JsonProperty(PropertyName = "ownerId")]
        public long? OwnerId { get; set; }

        [JsonProperty(PropertyName = "categoryId")]
        public long? CategoryId { get; set; }

        [JsonProperty(PropertyName = "internalCommentRoles")]
        public List<long>? InternalCommentRoles { get; set; }

        [JsonProperty(PropertyName = "createdByLocationId")]
        public long? CreatedByLocationId { get; set; }
    }
}
