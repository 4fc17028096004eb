/*
 * Property attribute carrying a tooltip string, a message type and an enabled flag that defaults
 * to true; all three stay settable after construction.
 */
using UnityEngine;


public class MessageAttribute : PropertyAttribute
{
	public MessageAttribute(string tooltip, MessageAttributeType type, bool enabled = true)
	{
		Enabled = enabled;
		Tooltip = tooltip;
		Type = type;
	}

	public bool Enabled { get; set; }
	public string Tooltip { get; set; }
	public MessageAttributeType Type { get; set; }
}
