/*
 * Describes a subtask for JSON exchange: an optional id, dates, role and effort, plus keyed
 * translations of its title and description held in SubtaskTranslationDto.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace ZennoVex.Services.Api.Models.Tasks
{
	public class SubtaskDto
	{
		/// <summary>
		/// Nullable like the dates, role and effort, so each of these can be left unset.
		/// </summary>
		[JsonProperty(PropertyName = "id")]
		public long? Id { get; set; }

		[JsonProperty(PropertyName = "title")]
		public string Title { get; set; }

		[JsonProperty(PropertyName = "description")]
		public string Description { get; set; }

		[JsonProperty(PropertyName = "startDate")]
		public DateTime? StartDate { get; set; }

		[JsonProperty(PropertyName = "dueDate")]
		public DateTime? DueDate { get; set; }

		[JsonProperty(PropertyName = "priority")]
		public string Priority { get; set; }

		[JsonProperty(PropertyName = "roleId")]
		public long? RoleId { get; set; }

		[JsonProperty(PropertyName = "estimatedWorkEffort")]
		public int? EstimatedWorkEffort { get; set; }

		/// <summary>
		/// Maps each string key to a SubtaskTranslationDto with its own title and description.
		/// </summary>
		[JsonProperty(PropertyName = "translations")]
		public Dictionary<string, SubtaskTranslationDto> Translations { get; set; }
	}

	public class SubtaskTranslationDto
	{
		[JsonProperty(PropertyName = "title")]
		public string Title { get; set; }

		[JsonProperty(PropertyName = "description")]
		public string Description { get; set; }
	}
}
