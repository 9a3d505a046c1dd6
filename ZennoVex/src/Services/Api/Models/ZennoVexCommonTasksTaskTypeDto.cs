using System;

using Newtonsoft.Json;

using System.ComponentModel;





namespace ZennoVex.Services.Api.Models

{

    ///- Namespace: ZennoVex.Services.Api.Models

    // An object representing the ZennoVexCommonTasksTaskTypeDto type.

    public class ZennoVexCommonTasksTaskTypeDto 

    { 

        ///Constructs this type.

        public ZennoVexCommonTasksTaskTypeDto() 

        { 

        } 

        ///Constructs this type from the given property values.<br /><param name="Id">The value to assign the .Id property.</param><param name="Name">The value to assign the .Name property.</param><param name="Description">The value to assign the .Description property.</param><param name="CreatedAt">The value to assign the .CreatedAt property.</param><param name="UpdatedAt">The value to assign the .UpdatedAt property.</param><param name="Status">The value to assign the .Status property.</param><param name="IsDefault">The value to assign the .IsDefault property.</param>

        public ZennoVexCommonTasksTaskTypeDto(long? id = null, string name = null, string description = null, DateTime? createdAt = null, DateTime? updatedAt = null, string status = null, bool? isDefault = null) 

        { 

            // All values are nullable, so a payload that lacks a field leaves it null rather than
            // zero, false or DateTime.MinValue. Code that reads IsDefault must treat null as
            // unknown, not as false. Status is kept as a free string, so values the service adds
            // later deserialize without error. CreatedAt and UpdatedAt are parsed by
            // Newtonsoft.Json's default date handling, and any time zone kind comes from the JSON
            // text.
            this.Id = id; this.Name = name; this.Description = description; this.CreatedAt = createdAt; this.UpdatedAt = updatedAt; this.Status = status; this.IsDefault = isDefault; 

        } 

        ///An integer value specifying the .Id property for this ZennoVexCommonTasksTaskTypeDto instance.

        [JsonProperty(PropertyName="id")]

        public long? Id { get; set; }

        ///A string value specifying the .Name property for this ZennoVexCommonTasksTaskTypeDto instance.

        [JsonProperty(PropertyName="name")]

        public string Name { get; set; }

        ///A string value specifying the .Description property for this ZennoVexCommonTasksTaskTypeDto instance.

        [JsonProperty(PropertyName="description")]

        public string Description { get; set; }

        ///A DateTime value specifying the .CreatedAt property for this ZennoVexCommonTasksTaskTypeDto instance.

        [JsonProperty(PropertyName="createdAt")]

        public DateTime? CreatedAt { get; set; }

        ///A DateTime value specifying the .UpdatedAt property for this ZennoVexCommonTasksTaskTypeDto instance.

        [JsonProperty(PropertyName="updatedAt")]

        public DateTime? UpdatedAt { get; set; }

        ///A string value specifying the .Status property for this ZennoVexCommonTasksTaskTypeDto instance.

        [JsonProperty(PropertyName="status")]

        public string Status { get; set; }

        ///A boolean value specifying the .IsDefault property for this ZennoVexCommonTasksTaskTypeDto instance.

        [JsonProperty(PropertyName="isDefault")]

        public bool? IsDefault { get; set; }

    }

}
