// Stand-in for the Google Analytics plug-in's event: sending it prints it.
using System;

public class GAEvent
{
	readonly string m_category, m_action, m_label;

	public GAEvent(string category, string action, string label) { m_category = category; m_action = action; m_label = label; }

	public void Send() { Console.WriteLine("[analytics] " + m_category + " / " + m_action + " / " + m_label); }
}
