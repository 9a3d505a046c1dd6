/*
 * Enumerations for the knowledge base: whether a base is organised with topics, what kind of item
 * an article is, and which icon a base shows, where each icon carries a Description display label.
 */
using System.ComponentModel;
using System.Xml.Serialization;

namespace ZennoVex.Services.App.Models.KnowledgeBase
{
	public enum KbaseTypes
	{
		Default = 0,
		WithTopics = 1
	}

	[DefaultValue(ArticleTypes.article)]
	public enum ArticleTypes
	{
		/// <summary>
		/// The member names are lower case, so ToString() returns lower-case text, for example
		/// "externallink".
		/// </summary>
		article = 0,
		document = 1,
		externallink = 2
	}

	public enum KbaseIconTypes
	{
		[Description("Client Support")]
		ClientSupport = 0,
		[Description("Corporate Strategies")]
		CorporateStrategies = 1,
		[Description("Facilities")]
		Facilities = 2,
		[Description("Finance")]
		Finance = 3,
		[Description("Human Resources")]
		HumanResources = 4,
		[Description("Infrastructure")]
		Infrastructure = 5,
		[Description("Marketing")]
		Marketing = 6,
		[Description("Merchandise")]
		Merchandise = 7,
		[Description("Operations")]
		Operations = 8,
		[Description("Procurement")]
		Procurement = 9,
		[Description("Products")]
		Products = 10,
		[Description("Sales")]
		Sales = 11,
		[Description("Systems")]
		Systems = 12,
		/// <summary>
		/// Company is the only member whose Description, "Company News", does not match its name
		/// once the spaces are removed.
		/// </summary>
		[Description("Company News")]
		Company = 13,
		[Description("Custom")]
		Custom = 14
	}
}
