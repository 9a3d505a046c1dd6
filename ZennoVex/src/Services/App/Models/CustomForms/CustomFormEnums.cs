/*
 * Enumerations for custom form fields: the field type and display size, show/hide rules and the
 * operators they match with, where a field comes from, yes/no answer values, and the outcome of
 * quick-task creation from a form.
 */
using System.ComponentModel;

namespace ZennoVex.Services.App.Models.CustomForms
{
	/// <summary>
	/// Apart from Header (-1) and None (0), the field types are distinct powers of two from 1 to
	/// 2048, with no member at 128.
	/// </summary>
	[DefaultValue(FieldType.None)]
	public enum FieldType
	{
		Header = -1,
		None = 0,
		SingleLineTextBox = 1,
		MultiLineTextBox = 2,
		DropDownList = 4,
		SectionBrake = 8,
		MultipleChoice = 16,
		CheckBoxes = 32,
		Number = 64,
		PageBreak = 256,
		YesNo = 512,
		DateSelector = 1024,
		Attachment = 2048
	}

	public enum FieldSize
	{
		Small = 1,
		Medium = 2,
		Large = 4
	}

	public enum FieldRuleActionType
	{
		Show = 1,
		Hide = 2
	}

	public enum FieldRuleOperator
	{
		Match = 1,
		NotMatch = 2,
		Contains = 3,
		NotContains = 4
	}

	public enum CustomFormQuickTaskCreationResult
	{
		None = 0,
		Succeed = 1,
		Failed = 2
	}

	public enum FieldKind
	{
		Basic = 0x0,
		Shared = 0x1,
		Custom = 0x2
	}

	public enum YesNoValueType
	{
		Yes = 0x1,
		No = 0x2,
		NotRelevant = 0x3
	}

	public enum SelectorYesNoType
	{
		None = 0,
		Yes = 0x1,
		No = 0x2,
		Other = 0x3
	}
}
