/*
 * Keeps edit values by control name so two snapshots can be compared with Equals. A name never set
 * reads as null, the same as a name set to null, and setting a name again replaces its value.
 */
using System.Collections.Generic;
using System.Windows.Forms;

namespace LORRIRIA.HeatNetOnline.Browser
{
	/// <summary>
	/// A snapshot of edit values keyed by control name; a control reaches the entry of its Name.
	/// </summary>
	internal sealed class EditValueList
	{
		private readonly Dictionary<string, object> m_values = new Dictionary<string, object>();

		public object this[string name]
		{
			get
			{
				object value;
				return m_values.TryGetValue(name, out value) ? value : null;
			}
			set { m_values[name] = value; }
		}

		public object this[Control control]
		{
			get { return this[control.Name]; }
			set { this[control.Name] = value; }
		}

		public void Clear()
		{
			m_values.Clear();
		}

		public override bool Equals(object obj)
		{
			EditValueList other = obj as EditValueList;
			// With equal counts, finding every key of this list in the other with an equal value
			// proves both hold the same entries.
			if (other == null || other.m_values.Count != m_values.Count) return false;

			foreach (KeyValuePair<string, object> entry in m_values)
			{
				object value;
				if (!other.m_values.TryGetValue(entry.Key, out value)) return false;
				if (!object.Equals(entry.Value, value)) return false;
			}

			return true;
		}

		public override int GetHashCode()
		{
			return m_values.Count;
		}
	}
}
